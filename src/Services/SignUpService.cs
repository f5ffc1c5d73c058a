/*
 * Creates accounts, and checks and revokes refresh tokens. RegisterAsync rejects a taken username,
 * then resolves or creates the family, house and community the request asks for. It hashes the
 * password with a fresh salt and saves the user, then saves a dashboard and a zeroed wallet keyed
 * by the new user id. Any failed lookup returns its own error code before the user is saved.
 * ValidateRefreshTokenAsync rebuilds the salted SHA-256 hash that LoginService stores and looks
 * the token up by it, and RevokeTokenAsync deletes every stored token of a user.
 */
using TorroNo.Data;
using TorroNo.Helpers;
using TorroNo.Interfaces;
using TorroNo.Models;
using TorroNo.Requests;
using TorroNo.Responses;
using Microsoft.EntityFrameworkCore;
using System.Security.Cryptography;
using System.Text;

namespace TorroNo.Services {
    public class SignUpService: ISignUpService{
        private readonly DataContext dataContext;

        public SignUpService(DataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        /// <summary>
        /// Returns true as soon as any user has this exact name.
        /// </summary>
        public async Task<bool> IfUsernameExistsAsync(string Username) {
            return await dataContext.FenmebexUsers.AnyAsync(e => e.Username == Username);
        }

        public async Task<SignUpResponse> RegisterAsync(SignUpRequest request) {
            //Check that Username isn't already in use
            bool usernameAlreadyExisting = await dataContext.FenmebexUsers.AnyAsync(e => e.Username == request.Username);
            // Checked first, so no family, house or community rows are created for a name that
            // cannot register.
            if (usernameAlreadyExisting) {
                return new SignUpResponse { Success = false, Error = "Username is already in use", ErrorCode = "T13" };
            }

            // Family
            int FamilyId = 0;
            // Declared outside the branch so its userId can be filled in once the user has a key.
            UserFamily? UserFamily = null;
            if(request.Family == true)
            {
                // Joining an existing family only records its id, and no UserFamily row is created
                // on this path.
                if(request.NewFam == false)
                {
                    Family? family = await dataContext.Family.Where(f => f.FamilyId == request.familyId).FirstOrDefaultAsync();
                    if (family == null) {
                        // T06 means the requested familyId matched no Family row.
                        return new SignUpResponse { Success = false, Error = "Family Does Not Exist", ErrorCode = "T06" };
                    }
                    FamilyId = family.FamilyId;
                }
                else if(request.NewFam == true)
                {
                    Family Family = new ()
                    {
                        FamilyName = request.FamilyName
                    };
                    await dataContext.Family.AddAsync(Family);
                    // Saved at once so the database-generated FamilyId is on the object before the
                    // UserFamily row needs it.
                    await dataContext.SaveChangesAsync();
                    FamilyId = Family.FamilyId;
                    UserFamily = new ()
                    {
                        FamilyId = Family.FamilyId,
                        Member1 = request.Member1,
                        Member2 = request.Member2
                    };
                    // Saved without a userId, which is set after the user insert and reaches the
                    // database with the dashboard save.
                    await dataContext.UserFamily.AddAsync(UserFamily);
                    await dataContext.SaveChangesAsync();

                }
                
            }
            // House
            int HouseId = 0;
            // When House is false, HouseId stays 0 whatever the request holds.
            if (request.House == true)
            {
                if(request.NewHouse == false)
                {
                    House? house = await dataContext.House.Where(h => h.HouseId == request.HouseId).FirstOrDefaultAsync();
                    if (house == null) {
                        return new SignUpResponse { Success = false, Error = "House Does Not Exist", ErrorCode = "T07" };
                    }
                    HouseId = house.HouseId;
                }
                else if(request.NewHouse == true)
                {
                    House House = new ()
                    {
                        HouseName = request.HouseName
                    };
                    await dataContext.House.AddAsync(House);
                    // Saving here gives the new House its generated HouseId.
                    await dataContext.SaveChangesAsync();
                    HouseId = House.HouseId;
                }
                
            }

            // Community
            int CommunityId = 1;
            // The community id defaults to 1, not 0, when the user picks none.
            if (request.Community == true)
            {
                if(request.NewCom == false)
                {
                    Community? community = await dataContext.Community.Where(c => c.CommunityId == request.CommunityId).FirstOrDefaultAsync();
                    if (community == null) {
                        return new SignUpResponse { Success = false, Error = "Community Does Not Exist", ErrorCode = "T08" };
                    }
                    CommunityId = community.CommunityId;
                }
                else if(request.NewCom == true)
                {
                    // Each new community gets its own 16-byte salt, and the salt is stored even
                    // when no password is given. The password is hashed with the same PBKDF2
                    // helper as user passwords.
                    var communitySalt = CreateSalt();
                    Community Community = new ()
                    {
                        CommunityName = request.CommunityName,
                        CommunityUsername = request.CommunityUsername,
                        CommunityPassword = request.CommunityPassword == null ? null : HashPassword(request.CommunityPassword, communitySalt),
                        CommunityPasswordSalt = Convert.ToBase64String(communitySalt)
                    };
                    await dataContext.Community.AddAsync(Community);
                    await dataContext.SaveChangesAsync();
                    CommunityId = Community.CommunityId;
                }
                
            }

            // LoginService later reuses this same salt to hash the user's refresh tokens.
            var salt = CreateSalt();
            var hashedpassword = HashPassword(request.Password, salt);

            // Password holds the Base64 hash, never the plain text, and
            // LoginService.VerifyPassword rehashes with PasswordSalt to compare.
            FenmebexUser fenmebexUser = new()
            {
                Username = request.Username,
                Password = hashedpassword,
                CommunityId = CommunityId,
                FamilyId = FamilyId,
                DateofBirth = request.DateofBirth,
                FirstName = request.FirstName,
                InFamily = request.InFamily,
                HouseId = HouseId,
                Country = request.Country,
                Region = request.Region,
                LastName = request.LastName,
                Email = request.Email,
                PhoneNumber = request.PhoneNumber,
                PasswordSalt = Convert.ToBase64String(salt),

                TokenCreated = DateTime.UtcNow,
                TokenExpires = DateTime.UtcNow.AddMinutes(30)
            };

            await dataContext.FenmebexUsers.AddAsync(fenmebexUser);
            // This save assigns userId, which the dashboard, wallet and UserFamily rows below all
            // need.
            await dataContext.SaveChangesAsync();

            int userId = fenmebexUser.userId;
            if (UserFamily != null)
            {
                // The entity is still tracked from its earlier save, so the next SaveChangesAsync
                // writes this change.
                UserFamily.userId = userId;
            }

            Dashboard dash = new()
            {
                userId = userId,
                Username = request.Username
            };
            await dataContext.Dashboard.AddAsync(dash);
            await dataContext.SaveChangesAsync();

            // The wallet starts with every counter and the balance at zero, and with a fixed month
            // label.
            Wallet wallet = new()
            {
                userId = userId,
                EnergyCons = 0,
                InternetCons = 0,
                HealthcareCons = 0,
                VeterinaryCons = 0,
                CarbonCreds = 0,
                BiomassCreds = 0,
                EMobCons = 0,
                AppliancesCons = 0,
                EducationCreds = 0,
                TrainingCreds = 0,
                Balance = 0,
                Month = "February"
            };
            await dataContext.Wallet.AddAsync(wallet);

            // Only the wallet is still pending at this point, and this final save commits it.
            await dataContext.SaveChangesAsync();

            return new SignUpResponse { Success = true , Username = request.Username};
        }

        /// <summary>
        /// A token cannot be recovered from its hash, so this hashes the candidate the same way
        /// LoginService did and searches for an equal stored hash.
        /// </summary>
        public async Task<ValidateRefreshTokenResponse> ValidateRefreshTokenAsync(string? username, string? refreshToken) {

            FenmebexUser? user = await dataContext.FenmebexUsers.Where(u => u.Username == username).FirstOrDefaultAsync();
            
            if (user == null) {
                return new ValidateRefreshTokenResponse {
                    Success = false, 
                    Error = "User not found", 
                    ErrorCode = "T09"
                };
            }

            // Rebuilds salt plus token bytes in the same order as LoginService, since changing
            // that order would stop every stored token from matching.
            var salt = Convert.FromBase64String(user.PasswordSalt);

            // A null token is hashed as empty so the lookup still runs, and the null check below
            // then rejects it.
            var tokenBytes = Encoding.UTF8.GetBytes(refreshToken ?? string.Empty);

            var saltAndToken = new byte[salt.Length + tokenBytes.Length];

            Buffer.BlockCopy(salt, 0, saltAndToken, 0, salt.Length);

            Buffer.BlockCopy(tokenBytes, 0, saltAndToken, salt.Length, tokenBytes.Length);

            string refreshTokenHash;

            using (var sha256 = SHA256.Create())
            
            {
                byte[] hashedBytes = sha256.ComputeHash(saltAndToken);
            
                refreshTokenHash = Convert.ToBase64String(hashedBytes);
            }
            
            // The lookup is by hash alone across all users, and ownership is checked next.
            RefreshToken? currentRefreshToken = await dataContext.RefreshTokens.FirstOrDefaultAsync(r => r.TokenHash == refreshTokenHash);

            if (currentRefreshToken == null || refreshToken == null) {
                return new ValidateRefreshTokenResponse { 
                    Success = false, 
                    Error = "Invalid refresh token", 
                    ErrorCode = "T10"
                };
            }

            // Reads the user navigation from the token that was found, and a null value leads to
            // T11.
            FenmebexUser userWithRefreshToken = currentRefreshToken.FenmebexUser!;

            // Stops a valid token of one user from passing for another username.
            if (userWithRefreshToken == null || userWithRefreshToken.userId != user.userId) {
                return new ValidateRefreshTokenResponse { 
                    Success = false, 
                    Error = "RefreshToken not associated with user", 
                    ErrorCode = "T11"
                };
            }

            return new ValidateRefreshTokenResponse { 
                Success = true, 
                userId = user.userId 
            };
        }

        public async Task<LogoutResponse> RevokeTokenAsync(int userId) {
            var user = await dataContext.FenmebexUsers.SingleOrDefaultAsync(u => u.userId == userId);
            
            
            if (user == null) {
                return new LogoutResponse { 
                    Success = false,
                    Error = "error when trying to revoke token, user not found", 
                    ErrorCode = "T12"
                };
            }

            // Selects every refresh token of the user, so all tokens issued at any login stop
            // validating.
            var tokens = dataContext.RefreshTokens.Where(t => t.userId == userId);
            // An empty set is allowed, in which case nothing is deleted and success is still
            // reported.
            dataContext.RefreshTokens.RemoveRange(tokens);
            await dataContext.SaveChangesAsync();

            return new LogoutResponse { 
                Success = true
            };
        }

        private byte[] CreateSalt() {
            using var rng = RandomNumberGenerator.Create();
            // 128 / 8 = 16 bytes from a cryptographic generator, which Base64 stores as 24
            // characters.
            var salt = new byte[128 / 8];

            rng.GetBytes(salt);

            return salt;
        }

        private string HashPassword(string password, byte[] salt) {
            // Kept in one place so user and community passwords use the same PBKDF2 helper that
            // LoginService verifies against.
            return PasswordHelper.HashUsingPbkdf2(password, salt);
        }


    }

    
}
