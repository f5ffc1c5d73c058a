/*
 * Turns a username and password into a pair of tokens. GenerateTokensAsync loads the user by name
 * and checks the password against the stored PBKDF2 hash. It then builds an HMAC-SHA256 JWT from
 * configuration that lasts five minutes, and creates a random refresh token whose salted SHA-256
 * hash is saved as a new row. The caller gets the raw refresh token, which the service does not
 * keep.
 */
using TorroNo.Data;
using TorroNo.Helpers;
using TorroNo.Interfaces;
using TorroNo.Models;
using TorroNo.Requests;
using TorroNo.Responses;
using Microsoft.EntityFrameworkCore;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Cryptography;
using System.Security.Claims;
using System.Text;
using Microsoft.IdentityModel.Tokens;

namespace TorroNo.Services
{
    public class LoginService : ILoginService
    {

        private readonly DataContext dataContext;
        private readonly IConfiguration configuration;

        public LoginService(DataContext dataContext, IConfiguration configuration)
        {
            this.dataContext = dataContext;
            this.configuration = configuration;
        }

        public async Task<TokenResponse> GenerateTokensAsync(LoginRequest request)
        {
            FenmebexUser? user = await dataContext.FenmebexUsers.Where(u => u.Username == request.Username).FirstOrDefaultAsync();
            // Unknown user, missing password and wrong password all give the same T09 error, so
            // the response does not reveal which check failed.
            if (user == null || request.Password == null || !VerifyPassword(user, request.Password))
            {
                return new TokenResponse { Success = false, Error = "Invalid username or password", ErrorCode = "T09" };
            }

            List<Claim> accessTokenClaims = new();
            accessTokenClaims.Add(new(ClaimTypes.Name, request.Username!));

            string accessToken = GenerateAccessToken(accessTokenClaims);
            string refreshToken = await GenerateRefreshTokenAsync(user);



            return new TokenResponse
            {
                Success = true,
                AccessToken = accessToken,
                RefreshToken = refreshToken
            };
        }

        private static bool VerifyPassword(FenmebexUser user, string password)
        {
            // A user without a stored hash or salt always gets false here and so cannot log in,
            // and no empty string is ever decoded.
            if (string.IsNullOrEmpty(user.Password) || string.IsNullOrEmpty(user.PasswordSalt))
            {
                return false;
            }

            byte[] salt = Convert.FromBase64String(user.PasswordSalt);
            // The attempt is hashed with the stored salt so the result can be compared byte for
            // byte with the stored hash; a stored value that is not valid Base64 throws
            // FormatException.
            byte[] computedHash = Convert.FromBase64String(PasswordHelper.HashUsingPbkdf2(password, salt));
            byte[] storedHash = Convert.FromBase64String(user.Password);

            // FixedTimeEquals takes the same time wherever the bytes differ, and it returns false
            // when the lengths differ.
            return CryptographicOperations.FixedTimeEquals(computedHash, storedHash);
        }

        private string GenerateAccessToken(IEnumerable<Claim> claims)
        {
            // A missing or empty JWT:SecurityKey makes token creation throw instead of signing
            // with no key.
            var secretkey = configuration["JWT:SecurityKey"];

            if (string.IsNullOrEmpty(secretkey))
            {
                throw new InvalidOperationException("JWT Security Key Not Found in Configuration File");
            }

            var securitykey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(secretkey));
            var credentials = new SigningCredentials(securitykey, SecurityAlgorithms.HmacSha256);

            // Issuer and audience come from configuration and may be null, and the token is valid
            // from the current time for five minutes.
            var tokenOptions = new JwtSecurityToken(
                issuer: configuration["JWT:Issuer"],
                audience: configuration["JWT:Audience"],
                claims: claims,
                notBefore: DateTime.Now,
                expires: DateTime.Now.AddMinutes(5),
                signingCredentials: credentials
            );

            return new JwtSecurityTokenHandler().WriteToken(tokenOptions);
        }

        // Only a hash of the token over the user's salt is stored, as SignUpService validates it
        private async Task<string> GenerateRefreshTokenAsync(FenmebexUser user)
        {
            // 128 / 8 gives 16 random bytes, which Base64 turns into a 24-character token.
            byte[] token = new byte[128 / 8];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(token);
            }

            string refreshTokenValue = Convert.ToBase64String(token);

            // Uses the user's PasswordSalt so the validator can rebuild the same input from the
            // user record alone.
            byte[] salt = Convert.FromBase64String(user.PasswordSalt);
            byte[] tokenBytes = Encoding.UTF8.GetBytes(refreshTokenValue);

            // Salt bytes come first and token bytes follow: 16 + 24 = 40 bytes for a fresh token,
            // hashed to 32 bytes and stored as 44 Base64 characters.
            var saltAndToken = new byte[salt.Length + tokenBytes.Length];
            Buffer.BlockCopy(salt, 0, saltAndToken, 0, salt.Length);
            Buffer.BlockCopy(tokenBytes, 0, saltAndToken, salt.Length, tokenBytes.Length);

            using (var sha256 = SHA256.Create())
            {
                
                byte[] hashedBytes = sha256.ComputeHash(saltAndToken);
                string refreshTokenHash = Convert.ToBase64String(hashedBytes);

                // Ts and ExpiryDate are not set here, so they keep the default DateTime.
                var refreshToken = new RefreshToken
                {
                    userId = user.userId,
                    TokenHash = refreshTokenHash,
                    TokenSalt = user.PasswordSalt
                };

                await dataContext.RefreshTokens.AddAsync(refreshToken);
                // Each login adds a new row, and earlier tokens for the user stay until
                // RevokeTokenAsync removes them.
                await dataContext.SaveChangesAsync();

                return refreshTokenValue;
            }
        }
    }
}
