/*
 * Exposes the ColumnManager section of the system profile as its own profile.
 */
using ElviRa.Web.Config.Profile;  

namespace ElviRa.Web {
  public class ColumnManagerProfile : DelegatingProfile {
    public ColumnManagerProfile(SystemProfile system) : base(system["ColumnManager"]) {}
  }
}
