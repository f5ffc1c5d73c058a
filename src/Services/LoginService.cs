using TorroNo.Data;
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
            if (user == null || request.Password == null || !VerifyPassword(user, request.Password))
            {
                return new TokenResponse { Success = false, Error = "Invalid username or password", ErrorCode = "T09" };
            }

            List<Claim> accessTokenClaims = new();
            accessTokenClaims.Add(new(ClaimTypes.Name, request.Username!));

            string accessToken = GenerateAccessToken(accessTokenClaims);
            string refreshToken = await GenerateRefreshTokenAsync(request.Username!);



            return new TokenResponse
            {
                AccessToken = accessToken,
                RefreshToken = refreshToken
            };
        }

        private static bool VerifyPassword(FenmebexUser user, string password)
        {
            if (string.IsNullOrEmpty(user.Password) || string.IsNullOrEmpty(user.PasswordSalt))
            {
                return false;
            }

            byte[] salt = Convert.FromBase64String(user.PasswordSalt);
            byte[] passwordBytes = Encoding.UTF8.GetBytes(password);
            byte[] saltAndPassword = new byte[salt.Length + passwordBytes.Length];
            Buffer.BlockCopy(salt, 0, saltAndPassword, 0, salt.Length);
            Buffer.BlockCopy(passwordBytes, 0, saltAndPassword, salt.Length, passwordBytes.Length);

            using var sha256 = SHA256.Create();
            byte[] computedHash = sha256.ComputeHash(saltAndPassword);
            byte[] storedHash = Convert.FromBase64String(user.Password);

            return CryptographicOperations.FixedTimeEquals(computedHash, storedHash);
        }

        private string GenerateAccessToken(IEnumerable<Claim> claims)
        {
            JwtSecurityToken tokenOptions;
            string tokenString;

            var secretkey = configuration["JWT:SecurityKey"];

            if (string.IsNullOrEmpty(secretkey))
            {
                throw new InvalidOperationException("JWT Security Key Not Found in Configuration File");
            }

            var securitykey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(secretkey));
            var credentials = new SigningCredentials(securitykey, SecurityAlgorithms.HmacSha256);

            tokenOptions = new JwtSecurityToken(
                issuer: configuration["JWT:Issuer"],
                audience: configuration["JWT:Audience"],
                claims: claims,
                notBefore: DateTime.Now,
                expires: DateTime.Now.AddMinutes(5),
                signingCredentials: credentials
            );

            tokenString = new JwtSecurityTokenHandler().WriteToken(tokenOptions);

            return tokenString;
        }

        private async Task<string> GenerateRefreshTokenAsync(string username)
        {
            byte[] salt = new byte[128 / 8];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(salt);
            }

            string refreshTokenValue = Convert.ToBase64String(salt);

            byte[] usernameBytes = Encoding.UTF8.GetBytes(username);

            var saltAndUsername = new byte[salt.Length + usernameBytes.Length];
            Buffer.BlockCopy(salt, 0, saltAndUsername, 0, salt.Length);
            Buffer.BlockCopy(usernameBytes, 0, saltAndUsername, salt.Length, usernameBytes.Length);

            using (var sha256 = SHA256.Create())
            {
                
                byte[] hashedBytes = sha256.ComputeHash(saltAndUsername);
                string refreshTokenHash = Convert.ToBase64String(hashedBytes);

                var refreshToken = new RefreshToken
                {
                    
                    TokenHash = refreshTokenHash,
                    TokenSalt = Convert.ToBase64String(salt)
                };

                await dataContext.RefreshTokens.AddAsync(refreshToken);
                await dataContext.SaveChangesAsync();

                return refreshTokenValue;
            }
        }
    }
}
