/*
 * Issues a user's access and refresh tokens and checks a refresh token that is presented later.
 * GenerateTokensAsync stores only a salted PBKDF2 hash of the refresh token and its Base64 salt in
 * RefreshTokens, replacing any earlier row for that user. It returns the plain tokens to the
 * caller. ValidateRefreshTokenAsync finds the user's row, rehashes the presented token with the
 * stored salt and compares the two hashes, so only a token from the user's latest issue can match.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TorroNo.Data;
using TorroNo.Helpers;
using TorroNo.Interfaces;
using TorroNo.Models;
using TorroNo.Requests;
using TorroNo.Responses;
using Microsoft.EntityFrameworkCore;

namespace TorroNo.Services
{
    public class TokenService : ITokenService
    {
        private readonly DataContext dataContext;

        public TokenService(DataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public async Task<Tuple<string, string>> GenerateTokensAsync(int userId)
        {
            var accessToken = await TokenHelper.GenerateAccessToken(userId);
            var refreshToken = await TokenHelper.GenerateRefreshToken();

            //Only a salted hash of the refresh token is stored
            var salt = PasswordHelper.GetSecureSalt();
            var refreshTokenHashed = PasswordHelper.HashUsingPbkdf2(refreshToken, salt);

            //A user keeps one refresh token, so an earlier one is replaced
            var userRecords = dataContext.RefreshTokens.Where(o => o.userId == userId);
            // RemoveRange only marks the earlier rows for deletion; they are removed in the same
            // SaveChanges call that inserts the new row.
            dataContext.RefreshTokens.RemoveRange(userRecords);

            // The expiry is 30 days after issue in local time, and validation compares it against
            // DateTime.Now.
            await dataContext.RefreshTokens.AddAsync(new RefreshToken
            {
                userId = userId,
                TokenHash = refreshTokenHashed,
                TokenSalt = Convert.ToBase64String(salt),
                Ts = DateTime.Now,
                ExpiryDate = DateTime.Now.AddDays(30)
            });
            await dataContext.SaveChangesAsync();

            return new Tuple<string, string>(accessToken, refreshToken);
        }

        public async Task<ValidateRefreshTokenResponse> ValidateRefreshTokenAsync(RefreshTokenRequest refreshTokenRequest)
        {
            // Rows are looked up by user id alone; the token itself is checked by its hash below.
            var refreshToken = await dataContext.RefreshTokens.FirstOrDefaultAsync(o => o.userId == refreshTokenRequest.UserId);

            if (refreshToken == null)
            {
                return new ValidateRefreshTokenResponse
                {
                    Success = false,
                    Error = "Invalid session or user is already logged out",
                    ErrorCode = "R02"
                };
            }

            var refreshTokenToValidateHash = PasswordHelper.HashUsingPbkdf2(refreshTokenRequest.RefreshToken!, Convert.FromBase64String(refreshToken.TokenSalt!));

            if (refreshToken.TokenHash != refreshTokenToValidateHash)
            {
                return new ValidateRefreshTokenResponse
                {
                    Success = false,
                    Error = "Invalid refresh token",
                    ErrorCode = "R03"
                };
            }

            // Expiry is checked after the hash, so an expired token that is also wrong gets R03
            // rather than R04.
            if (refreshToken.ExpiryDate < DateTime.Now)
            {
                return new ValidateRefreshTokenResponse
                {
                    Success = false,
                    Error = "Refresh token has expired",
                    ErrorCode = "R04"
                };
            }

            return new ValidateRefreshTokenResponse
            {
                Success = true,
                userId = refreshToken.userId
            };
        }
    }
}
