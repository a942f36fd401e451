// Warehouse add-on stand-in: a plain in-memory stand-in for the add-on that can't be had.
using System;
using Produmex.Sbo.Logex.Shared.DataObjects;
using Produmex.Sbo.Logex.Shared.Interfaces;

namespace WmsAddOn
{
    public class PmxAuthenticationProvider : IPmxAuthenticationProvider
    {
        public LoginResult Login(ConnectionParams session, LoginParams loginParams)
        {
            return WmsState.Run(session, c =>
            {
                string password;
                if (loginParams.UserName == null || !c.Users.TryGetValue(loginParams.UserName, out password) || password != loginParams.Password)
                    throw new Exception("Wrong user name or password for company " + c.Name);
                var token = new Token
                {
                    Value = Guid.NewGuid().ToString("N"),
                    Company = c.Name,
                    UserName = loginParams.UserName,
                    ExpiresAt = DateTime.UtcNow.AddMinutes(c.TokenMinutes)
                };
                WmsState.Tokens.Add(token);
                return new LoginResult { Token = token.Value };
            });
        }

        /// <summary>Ends every token of the user in the company.</summary>
        public void LogoutUser(ConnectionParams session, LogoutUserParams logoutUserParams)
        {
            WmsState.Run(session, c =>
            {
                if (logoutUserParams.UserName == null || !c.Users.ContainsKey(logoutUserParams.UserName))
                    throw new Exception(string.Format("Unknown user {0} in company {1}", logoutUserParams.UserName, c.Name));
                WmsState.Tokens.RemoveAll(t => t.Company == c.Name && t.UserName == logoutUserParams.UserName);
            });
        }

        public void LogoutToken(ConnectionParams session, LogoutTokenParams logoutTokenParams)
        {
            WmsState.Run(session, c =>
            {
                if (WmsState.Tokens.RemoveAll(t => t.Company == c.Name && t.Value == logoutTokenParams.Token) == 0)
                    throw new Exception(string.Format("Unknown token {0} in company {1}", logoutTokenParams.Token, c.Name));
            });
        }

        /// <summary>Valid for a token given by Login that is neither logged out nor expired.</summary>
        public CheckTokenResult CheckToken(CheckTokenParams checkTokenParams)
        {
            return WmsState.Locked(() => new CheckTokenResult
            {
                IsValid = WmsState.Tokens.Exists(t => t.Value == checkTokenParams.Token && t.ExpiresAt > DateTime.UtcNow)
            });
        }

        /// <summary>Drops expired tokens.</summary>
        public void UpdateTokens()
        {
            WmsState.Locked(() => WmsState.Tokens.RemoveAll(t => t.ExpiresAt <= DateTime.UtcNow));
        }
    }
}
