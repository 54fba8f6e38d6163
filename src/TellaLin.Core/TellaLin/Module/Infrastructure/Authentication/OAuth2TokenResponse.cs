/*
 * Holds the JSON body that an OAuth 2.0 token endpoint returns, mapped onto properties by
 * Newtonsoft.Json through the JsonProperty names. One class covers both outcomes: a successful
 * reply fills TokenType, Scope, ExpiresIn and AccessToken, and a failed one fills Error,
 * ErrorMessage and ErrorCodes. Callers tell the two apart by which group is set, for example a
 * non-null Error.
 */
using Newtonsoft.Json;

namespace TellaLin.Module.Infrastructure.Authentication
{
    public class OAuth2TokenResponse
    {
        //
        // Notes:
        // Content String During succesful token acquisition: 
        //      {
        //          "token_type":"Bearer",
        //          "scope":"https://graph.microsoft.com/User.Read https://graph.microsoft.com/profile https://graph.microsoft.com/openid https://graph.microsoft.com/email",
        //          "expires_in":6591,
        //          "ext_expires_in":0,
        //          "access_token":"eyJ0eX..."
        //      }
        // During failed token acquisition:
        //      {
        //          "error":"invalid_grant",
        //          "error_description":"AADSTS70000: Unable to validate the provided access grant. The access grant has to be issued for the 
        //                                  same resource as the one requested now.\r\nTrace ID: 0000000-0000-0000-0000-0000000\r\nCorrelation ID: 
        //                                  00000000-0000-0000-0000-000000000\r\nTimestamp: 2020-04-26 21:17:52Z",
        //          "error_codes":[70000],
        //          "timestamp":"2020-04-26 21:17:52Z",
        //          "trace_id":"0000000-0000-0000-0000-0000000",
        //          "correlation_id":"00000000-0000-0000-0000-0000000",
        //          "error_uri":"https://login.microsoftonline.com/error?code=70000"
        //      }   
        //

        // Access Token response keys
        [JsonProperty("token_type")]
        public string TokenType { get; set; }
        /// <summary>
        /// Several scopes arrive as one space-separated string, as the sample above shows, and are
        /// not split here.
        /// </summary>
        [JsonProperty("scope")]
        public string Scope { get; set; }
        /// <summary>
        /// Lifetime of the token in seconds, as OAuth 2.0 defines expires_in; it stays 0 when a
        /// failed reply leaves the key out.
        /// </summary>
        [JsonProperty("expires_in")]
        public int ExpiresIn { get; set; }
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }
        // Access Token error response keys
        [JsonProperty("error")]
        public string Error { get; set; }
        /// <summary>
        /// The description can hold embedded line breaks followed by trace and correlation details,
        /// so it can be long.
        /// </summary>
        [JsonProperty("error_description")]
        public string ErrorMessage { get; set; }
        /// <summary>
        /// Deserialized as an integer array, which fits the JSON array in the failure sample.
        /// </summary>
        [JsonProperty("error_codes")]
        public int[] ErrorCodes { get; set; }
    }
}
