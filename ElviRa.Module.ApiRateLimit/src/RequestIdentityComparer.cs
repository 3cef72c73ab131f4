/*
 * Treats two request identities as equal when both client IP and access token match. Two nulls are
 * equal, and a single null is unequal.
 */
using System;
using System.Collections.Generic;
using ElviRa.Module.ApiRateLimit.Models;

namespace ElviRa.Module.ApiRateLimit {
	public class RequestIdentityComparer : IEqualityComparer<RequestIdentity> {
		public bool Equals(RequestIdentity x, RequestIdentity y) {
			if(x == null && y == null) {
				return true;
			}
			if(x == null || y == null) {
				return false;
			}

			return x.ClientIp == y.ClientIp && x.AccessToken == y.AccessToken;
		}

		public int GetHashCode(RequestIdentity obj) {
			return HashCode.Hash(obj.ClientIp, obj.AccessToken);
		}
	}
}
