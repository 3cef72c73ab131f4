/*
 * Expression space operations: list the caller's spaces or all spaces, fetch one by oid token,
 * create, follow, unfollow and rename.
 */
using System.Collections.Generic;
using ElviRa.Web.Models;

namespace ElviRa.Web.DomainServices {
	public interface IExpressionSpaceService {
		IEnumerable<ExpressionSpace> GetMySpaces();
		IEnumerable<ExpressionSpace> GetAllSpaces();
		ExpressionSpace GetSpace(string oidToken);
		void Create(ExpressionSpace space);
		void Follow(string oidToken);
		void Unfollow(string oidToken);
		/// <summary>
		/// Because of params, callers can pass any number of member strings, including none.
		/// </summary>
		void AddFollowers(string oidToken, params string[] members);
		void Rename(string oidToken, string name);
	}
}
