/*
 * A menu item that names a gadget by a settable string.
 */
using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

[Entity]
public interface ModalGadgetMenuItem : MenuItem, IVisibleEntity
{
    string Gadget { get; set; }
}
