/*
 * Converts each DTO with ToStandardAsset, in enumeration order, and passes each result to the
 * batch's SaveAsset.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Persistence {
	public static class EnumerableDTOExtensions {
		public static void BatchSave<T>(this IEnumerable<T> dtos, ElviRa.Services.IBatchSave saver) where T : DTO {
			foreach (var dto in dtos.Select(dto => dto.ToStandardAsset()))
				saver.SaveAsset(dto);
		}
	}
}
