/*
 * Holds the tokens from an OAuth token response and the moment they expire. SetTokenReponse copies
 * the IdentityModel TokenResponse fields and turns its lifetime in seconds into an absolute UTC
 * time. IsExpired compares that time with the clock, and GetSecurityToken parses the access token
 * as a JWT.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using IdentityModel.Client;

namespace JalsaLio.Services.Authentication.Entities
{
    public class Token
    {
        public string AccessToken { get; set; }
        public string IdentityToken { get; set; }
        public string Scope { get; set; }

        public string IssuedTokenType { get; set; }
        public string TokenType { get; set; }

        public string RefreshToken { get; set; }

        public DateTime ExpiresDateTime { get; set; }
        /// <summary>
        /// Counts as expired ten minutes early: with 9 minutes left it is true, with 15 left false.
        /// </summary>
        public bool IsExpired => (this.ExpiresDateTime - DateTime.UtcNow).TotalMinutes < 10;

        public void SetTokenReponse(TokenResponse tokenResponse)
        {
            this.AccessToken = tokenResponse.AccessToken;
            this.IdentityToken = tokenResponse.IdentityToken;
            this.Scope = tokenResponse.Scope;
            this.IssuedTokenType = tokenResponse.IssuedTokenType;
            this.TokenType = tokenResponse.TokenType;
            this.RefreshToken = tokenResponse.RefreshToken;
            this.ExpiresDateTime = DateTime.UtcNow.AddSeconds(tokenResponse.ExpiresIn);
        }

        public JwtSecurityToken GetSecurityToken()
        {
            try
            {
                // Any parse failure, including a null or malformed access token, yields null
                // instead of an exception.
                return new JwtSecurityTokenHandler().ReadToken(this.AccessToken) as JwtSecurityToken;
            } catch
            {
                return null;
            }
        }
    }
}
