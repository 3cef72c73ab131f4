/*
 * Uploads image streams with a content type, returning the new image's Oid, and fetches images by
 * oid token.
 */
using System;
using System.IO;
using ElviRa.Domain;

namespace ElviRa.Web.DomainServices {
	public interface IImageService {
		[Obsolete]
		string AssignAvatarImage(string memberOid, Stream image, string contentType);
		Oid Upload(Stream inputImage, string contentType);
        Image GetImage(string imageOidToken);
	}
}
