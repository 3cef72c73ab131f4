using System.Web;

[assembly: PreApplicationStartMethod(typeof(ElviRa.Module.ApiRateLimit.PreApplicationStartCode), "Start")]
