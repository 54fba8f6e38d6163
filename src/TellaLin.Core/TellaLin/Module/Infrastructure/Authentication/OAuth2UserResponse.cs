/*
 * Holds the reply of an OpenID Connect userinfo request, deserialized with Newtonsoft.Json through
 * the JsonProperty names. A successful reply fills the profile properties from sub down to
 * picture. The error properties are meant to be filled instead on failure, so a caller checks them
 * before trusting the profile values. Keys that the reply lacks leave their properties null.
 */
using Newtonsoft.Json;

namespace TellaLin.Module.Infrastructure.Authentication
{
    /// <summary>
    /// Every property is a plain string, so no value is checked or converted while deserializing.
    /// </summary>
    public class OAuth2UserResponse
    {
        /// <summary>
        /// sub	    The principal about which the token asserts information, such as the user of an app.This value is immutable and cannot be reassigned or reused.
        ///         The subject identifier can be used to perform authorization checks safely, such as when the token is used to access a resource.
        ///         By default, the subject claim is populated with the object ID of the user in the directory.
        /// 
        /// Sample response content
        /// {
        /// "sub":"AA...",
        /// "name":"Sample User",
        /// "family_name":"xxx",
        /// "given_name":"xxx",
        /// "picture":"https://graph.microsoft.com/beta/me/photo/$value",
        /// "email":"sample.user@mail.example"
        /// }
        /// 
        /// Sample Error response:		
        /// {
        /// 	"error": {
        /// 		"code": "InvalidAuthenticationToken",
        /// 		"message": "Lifetime validation failed. The token is expired.",
        /// 		"innerError": {
        /// 			"request-id": "xxx",
        /// 			"date": "xxx"
        /// 		}
        /// 	}
        /// }
        /// </summary>
        // https://login.microsoftonline.com/common/openid/userinfo

        /// <summary>
        /// On success:
        /// </summary>
        [JsonProperty("sub")]
        public string UserId { get; set; }
        /// <summary>
        /// The full display name; the family and given names below come as separate claims and are
        /// not derived from it.
        /// </summary>
        [JsonProperty("name")]
        public string UserName { get; set; }
        [JsonProperty("family_name")]
        public string FamilyName { get; set; }
        [JsonProperty("given_name")]
        public string GivenName { get; set; }
        /// <summary>
        /// The email claim can be absent, for example when the email scope was not granted, in
        /// which case Email stays null.
        /// </summary>
        [JsonProperty("email")]
        public string Email { get; set; }
        /// <summary>
        /// Per the sample this is the address of a photo resource, not the image data itself.
        /// </summary>
        [JsonProperty("picture")]
        public string Picture { get; set; }

        /// <summary>
        /// On error:
        /// </summary>
        [JsonProperty("error")]
        public string Error { get; set; }
        [JsonProperty("error_description")]
        public string ErrorMessage { get; set; }
        /// <summary>
        /// Unlike the token response, error_codes is typed as a single string here.
        /// </summary>
        [JsonProperty("error_codes")]
        public string ErrorCode { get; set; }
    }
}
