using System;

namespace ElviRa.Profile
{
    /// <summary>
    /// Specifies a hierarchical collection to and controlled by the profile system.
    /// </summary>
    public interface IProfile
    {
        /// <summary>
        /// Specifies the Path of the Profile within a global distribution context.
        /// </summary>
        String Path { get; }

        /// <summary>
        /// Specifies the name, or segment of the path, of this profile.
        /// </summary>
        String Name { get; }

        /// <summary>
        /// Value of the Profile Data.
        /// </summary>
        String Value { get; set; }

        /// <summary>
        /// Parent path.  Should be blank if this is a rootspace.
        /// </summary>
        IProfile Parent { get; }

        /// <summary>
        /// Get Child Profile
        /// </summary>
        IProfile this[String childpath] { get; }
    }
}
