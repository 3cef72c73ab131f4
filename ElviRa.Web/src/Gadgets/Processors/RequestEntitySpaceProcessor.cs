using System.Collections;
using ElviRa.EntityStorage;
using ElviRa.Web.UIMeta;
using GlobalStuff = ElviRa.Web.Global;

namespace ElviRa.Web.Gadgets.Processors
{
	public class RequestEntitySpaceProcessor : IParameterProcessor
	{
		public virtual string RequiredPrivilege
		{
			get { return null; }
		}

		public void Process(IDictionary parms)
		{
			/* Holds request parameters relevant to the current request. These
			 * extra abstractions prevent collections being kept in the session.
			 * Elements from parms are copied since it is not a long-lived object
			 * and as such is unpreferred for use by extension objects, i.e. UI
			 * Metadata.
			 */
			IEntitySpace rs = GlobalStuff.RequestEntitySpace;
			Request r = rs.New<Request>();
			// Every key is copied into the request space, including values earlier processors left
			// in place.
			foreach (string name in parms.Keys)
			{
				RequestParameter rp = rs.New<RequestParameter>();
				rp.Key = name;
				rp.Value = parms[name];
				r.Parameters.Add(rp);
			}

		}
	}
}
