/*
 * Anything that exposes an Ambit.
 */
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models {
    public interface WithAmbit {
         Ambit Ambit {get;}
    }
}
