using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.IdentityModel.Tokens;

namespace TorroNo.Helpers
{
    public class TokenHelper
    {
        /// <summary>
        /// Issuer and Audience are written into every token, so a validator expecting other values
        /// rejects them.
        /// </summary>
        public const string Issuer = "Fenmebex";
        public const string Audience = "Fenmebex";
        // The setting JWT:SecurityKey, which Program.cs assigns at start
        public static string Secret { get; set; } = string.Empty;

        // Generate Access token
        public static async Task<string> GenerateAccessToken(int userId)
        {
            // Setup
            var tokenHandler = new JwtSecurityTokenHandler();
            // Secret must be valid Base64 or this throws FormatException.
            var key = Convert.FromBase64String(Secret);

            //Set the content of the token
            ClaimsIdentity claimsIdentity = new ClaimsIdentity(new[]
            {
                new Claim(ClaimTypes.NameIdentifier, userId.ToString())
            });

            //Sign the token
            SigningCredentials signingCredentials = new SigningCredentials(new SymmetricSecurityKey(key), SecurityAlgorithms.HmacSha256Signature);

            //Create token
            var tokenDescriptor = new SecurityTokenDescriptor
            {
                Subject = claimsIdentity,
                Issuer = Issuer,
                Audience = Audience,
                Expires = DateTime.Now.AddMinutes(15),
                SigningCredentials = signingCredentials
            };
            //Generate token, asyncronously
            var securityToken = tokenHandler.CreateToken(tokenDescriptor);
            // Creation is synchronous; only serialization runs on a thread-pool thread.
            return await Task.Run(() => tokenHandler.WriteToken(securityToken));
        }

        //Generate Refresh Token, asyncronously
        public static async Task<string> GenerateRefreshToken()
        {
            // 32 random bytes encode to a 44-character Base64 string ending in one '=' pad.
            var secureRandomBytes = new byte[32];
            using (var randomNumberGenerator = RandomNumberGenerator.Create())
            {
                //Retrieve bytes from source, asyncronously
                await Task.Run(() => randomNumberGenerator.GetBytes(secureRandomBytes));
                return Convert.ToBase64String(secureRandomBytes);
            }
        }
    }
}
