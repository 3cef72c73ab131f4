/*
 * Provides view models for image fields (avatars and mascots). Each is constructed with an image
 * oid token and an editable flag. WithImageUrlsBuiltBy must be called afterwards to fill ImageUrl
 * and DefaultUrl from the given URL helper; until then both are null. The method returns the same
 * instance, so construction and URL building can be chained.
 */
using ElviRa.Web.Controllers;
using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa.Web.Helpers;

namespace ElviRa.Web.Models {
    public abstract class ImageViewModel {
        public abstract ImageViewModel WithImageUrlsBuiltBy(IUrlHelper helper);

        public string Name { get; set; }
        public string Description { get; set; }
        public string FieldType { get; set; }
        public bool IsEditable { get; private set; }
        /// <summary>
        /// Holds the image oid token given to the constructor; WithImageUrlsBuiltBy uses it to
        /// build ImageUrl.
        /// </summary>
        public string value { get; private set; }
        public string ImageUrl { get; protected set; }
        public bool IsVisible { get; set; }
        public string Label { get; set; }
        public string DefaultUrl { get; protected set; }
        /// <summary>
        /// Token of the null oid, used to build the URL shown when no image is set.
        /// </summary>
        public string DefaultOid { get { return Oid.Null.Token; } }

        protected ImageViewModel(string imageOid, bool isEditable) {
            IsEditable = isEditable;
            value = imageOid;
        }
    }

    [ColumnMappingDataSource(typeof(AvatarColumnMappingDataSource))]
    public class AvatarViewModel : ImageViewModel {
        public AvatarViewModel(string imageOid, bool isEditable) : base(imageOid, isEditable) { }

        public AvatarViewModel(string imageOid) : base(imageOid, false) { }

        public override ImageViewModel WithImageUrlsBuiltBy(IUrlHelper helper) {
            ImageUrl = helper.Avatar(value);
            DefaultUrl = helper.Avatar(DefaultOid);
            // Only the avatar variant sets FieldType; the mascot variant leaves it unchanged.
            FieldType = "Avatar";
            return this;
        }
    }

    [ColumnMappingDataSource(typeof(MascotColumnMappingDataSource))]
    public class MascotViewModel : ImageViewModel {
        public MascotViewModel(string imageOid, bool isEditable) : base(imageOid, isEditable) { }

        public MascotViewModel(string imageOid) : base(imageOid, false) { }

        public override ImageViewModel WithImageUrlsBuiltBy(IUrlHelper helper) {
            ImageUrl = helper.Mascot(value);
            DefaultUrl = helper.Mascot(DefaultOid);
            return this;
        }
    }
}
