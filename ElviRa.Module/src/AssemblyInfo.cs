using System.Web;

[assembly: PreApplicationStartMethod(typeof(ElviRa.Module.FederatedAuth.PreApplicationStartCode), "Start")]
