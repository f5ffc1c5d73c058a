/*
 * Creates, authenticates and signs out users through a shared EF Core context and a token service.
 * Login looks the user up by username, re-hashes the supplied password with the stored salt, and
 * on a match asks the token service for an access and refresh token pair. Logout deletes one
 * stored refresh token for the user. Signup checks for a duplicate username, then writes the user
 * and a chain of related records. It saves the user first so that newuser.userId holds its stored
 * key before the dashboard, wallet and per-catalogue rows copy it. Family, community and house
 * rows are likewise saved before their keys are copied onto the user, and a final save writes
 * those links together with the per-user catalogue rows.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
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
    /// <summary>
    /// Each method reads and writes only through the injected context, so all of them share its
    /// change tracking for the lifetime of the instance.
    /// </summary>
    public class UserService : IUserService
    {
        /// <summary>
        /// Every query and insert below goes through this context, and nothing is written until one
        /// of its SaveChangesAsync calls runs.
        /// </summary>
        private readonly DataContext dataContext;
        /// <summary>
        /// Used only by login, to issue the access and refresh tokens for a user id.
        /// </summary>
        private readonly ITokenService tokenService;

        public UserService(DataContext dataContext, ITokenService tokenService)
        {
            this.dataContext = dataContext;
            this.tokenService = tokenService;
        }

        // Log-In
        public async Task<TokenResponse> LoginAsync(LoginRequest loginRequest)
        {
            // SingleOrDefault returns null when no user has this username and throws if more than
            // one does, so lookups rely on usernames being unique, which signup's duplicate check
            // maintains.
            var user = dataContext.FenmebexUsers.SingleOrDefault(user => user.Username == loginRequest.Username);
            // An unknown username returns code L02 before any hashing is done.
            if (user == null)
            {
                return new TokenResponse
                {
                    Success = false,
                    Error = "Email not found",
                    ErrorCode = "L02"
                };
            } else {
                // The stored salt is Base64 text. Its decoded bytes go through the same PBKDF2
                // helper as signup, so the correct password reproduces the exact stored hash
                // string.
                var hashedPasswordAndSalt = PasswordHelper.HashUsingPbkdf2(loginRequest.Password, Convert.FromBase64String(user.PasswordSalt));

                // This is a direct string comparison of the stored hash with the new one, and any
                // difference returns code L03.
                if (user.Password != hashedPasswordAndSalt)
                {
                    return new TokenResponse
                    {
                        Success = false,
                        Error = "Invalid Password",
                        ErrorCode = "L03"
                    };
                }
                else
                {
                    // Tokens are generated from the user id alone; the first tuple item becomes
                    // the access token and the second the refresh token.
                    var result = await Task.Run(() => tokenService.GenerateTokensAsync(user.userId));
                    return new TokenResponse
                    {
                        Success = true,
                        AccessToken = result.Item1,
                        RefreshToken = result.Item2
                    };
                }
            }
        }

        // Logout
        public async Task<LogoutResponse> LogoutAsync(int userId)
        {
            // Only the first refresh-token row found for this user is removed on each call.
            var refreshToken = await dataContext.RefreshTokens.FirstOrDefaultAsync(o => o.userId == userId);

            // A user with no stored refresh token counts as already logged out, so this returns
            // success without saving.
            if (refreshToken == null)
            {
                return new LogoutResponse
                {
                    Success = true
                };
            }

            dataContext.RefreshTokens.Remove(refreshToken);
            var saveResponse = await dataContext.SaveChangesAsync();

            if (saveResponse >= 0)
            {
                return new LogoutResponse
                {
                    Success = true
                };
            }
            else
            {
                return new LogoutResponse
                {
                    Success = false,
                    Error = "Unable to logout user",
                    ErrorCode = "L04"
                };
            }
        }

        // Sign-Up
        public async Task<SignUpResponse> SignupAsync(SignUpRequest signupRequest)
        {
            // If any existing user has the requested username, the method returns code S02 and
            // nothing is written.
            var user = await dataContext.FenmebexUsers.SingleOrDefaultAsync(user => user.Username == signupRequest.Username);
            if (user != null)
            {
                return new SignUpResponse
                {
                    Success = false,
                    Error = "User already exists with the same email",
                    ErrorCode = "S02"
                };
            }
            else
            {
                //Hash the Password and get Salt
                var saltBytes = PasswordHelper.GetSecureSalt();
                // Each user gets a fresh random salt. The hash and the Base64-encoded salt are
                // both stored, which is what lets login repeat the hash.
                var hashedPasswordAndSalt = PasswordHelper.HashUsingPbkdf2(signupRequest.Password, saltBytes);

                //Set User Info
                FenmebexUser newuser = new FenmebexUser()
                {
                    Username = signupRequest.Username,
                    Password = hashedPasswordAndSalt,
                    PasswordSalt = Convert.ToBase64String(saltBytes),
                    DateofBirth = signupRequest.DateofBirth,
                    FirstName = signupRequest.FirstName,
                    LastName = signupRequest.LastName,
                    PhoneNumber = signupRequest.PhoneNumber,
                    Email = signupRequest.Email,
                    InFamily = signupRequest.InFamily,
                    Country = signupRequest.Country,
                    Region = signupRequest.Region,
                    Balance = 5000
                };

                //Add to DB
                await dataContext.FenmebexUsers.AddAsync(newuser);
                // This first save gives newuser its key; without it, the dashboard, wallet and
                // catalogue rows below would copy an unset userId.
                await dataContext.SaveChangesAsync();

                //Add User Data
                Dashboard dashboard = new Dashboard {
                    BioMass = 1000,
                    CarbonBalance = 1000,
                    Veterinary = false,
                    Energy = false,
                    Healthcare = false,
                    Internet = false,
                    paidEnergy = DateTime.Now,
                    paidHealthcare = DateTime.Now,
                    paidInternet = DateTime.Now,
                    paidVeterinary = DateTime.Now,
                    Username = newuser.Username,
                    userId = newuser.userId
                };
                // The dashboard starts with 1000 biomass and 1000 carbon, all four services off,
                // and every paid timestamp set to the signup time.
                await dataContext.Dashboard.AddAsync(dashboard);
                await dataContext.SaveChangesAsync();

                //Add User Wallet
                Wallet wallet = new Wallet
                {
                    userId = newuser.userId,
                    EnergyCons = 100,
                    InternetCons = 50,
                    HealthcareCons = 70,
                    VeterinaryCons = 80,
                    CarbonCreds = 1000,
                    BiomassCreds = 1000,
                    EMobCons = 0,
                    AppliancesCons = 0,
                    EducationCreds = 0,
                    TrainingCreds = 0,
                    Balance = 5000,
                    Month = "February"
                };
                // The wallet opens with the same 5000 balance as the user and 1000 carbon and
                // biomass credits, matching the dashboard.
                await dataContext.Wallet.AddAsync(wallet);
                await dataContext.SaveChangesAsync();
                
                //Family
                var family = signupRequest.Family;
                var newfam = signupRequest.NewFam;
                // Family links are set only when Family is true. NewFam true creates a family,
                // NewFam false joins the familyId from the request, and FamilyId is assigned only
                // in those two cases.
                if(family == true)
                {
                    if(newfam == true)
                    {
                        //Create new Family
                        Family newFamily = new Family
                        {
                            FamilyName = signupRequest.FamilyName
                        };
                        await dataContext.Family.AddAsync(newFamily);
                        // Saving here assigns newFamily its FamilyId, which is then copied to both
                        // the user and the UserFamily row.
                        await dataContext.SaveChangesAsync();
                        // Because newuser is already tracked, this FamilyId change is written by
                        // the next SaveChangesAsync call rather than immediately.
                        newuser.FamilyId = newFamily.FamilyId;
                        //Family information
                        UserFamily userFamily = new UserFamily
                        {
                            Member1 = signupRequest.Member1,
                            Member2 = signupRequest.Member2,
                            userId = newuser.userId,
                            FamilyId = newFamily.FamilyId
                        };
                        await dataContext.UserFamily.AddAsync(userFamily);
                        await dataContext.SaveChangesAsync();
                    }
                    else 
                    {
                        if(newfam == false)
                        {
                            // The existing family id is copied from the request without being
                            // looked up here.
                            newuser.FamilyId = signupRequest.familyId;
                        }
                    }
                }

                //Community
                var newCom = signupRequest.NewCom;
                if(newCom == true)
                {
                    //Create new Community, its password hashed like the user's
                    var communitySalt = PasswordHelper.GetSecureSalt();
                    // If no community password is given it stays null, but a Base64 salt is still
                    // stored for the community.
                    Community community = new Community
                    {
                        CommunityName = signupRequest.CommunityName,
                        CommunityPassword = signupRequest.CommunityPassword == null ? null : PasswordHelper.HashUsingPbkdf2(signupRequest.CommunityPassword, communitySalt),
                        CommunityPasswordSalt = Convert.ToBase64String(communitySalt),
                        CommunityUsername = signupRequest.CommunityUsername
                    };
                    await dataContext.Community.AddAsync(community);
                    // This save assigns community its CommunityId, so the id is set before it is
                    // linked to the user.
                    await dataContext.SaveChangesAsync();
                    //Linking user with community
                    newuser.CommunityId = community.CommunityId;
                }else
                {
                    if(newCom == false)
                    {
                        // The existing community id is copied from the request as is.
                        newuser.CommunityId = signupRequest.CommunityId;
                    }
                }

                //House
                var newHouse = signupRequest.NewHouse;
                // Houses follow the same pattern: a new house is created and saved, or an existing
                // HouseId is taken from the request.
                if(newHouse == true)
                {
                    //Create new House
                    House house = new House
                    {
                        HouseName = signupRequest.HouseName
                    };
                    await dataContext.House.AddAsync(house);
                    // This save assigns house its HouseId before it is copied onto newuser.
                    await dataContext.SaveChangesAsync();
                    //Linking user with house
                    newuser.HouseId = house.HouseId;
                }else
                {
                    if(newHouse == false)
                    {
                        newuser.HouseId = signupRequest.HouseId;
                    }
                }

                //Training
                var trainings = await dataContext.Training.ToListAsync();
                
                // The loop adds one not-completed UserTraining row for every Training row, copying
                // the training's name and credits. These rows are only added here and are written
                // by the final save.
                foreach(var training in trainings)
                {
                    UserTraining usertraining = new UserTraining
                    {
                        TrainingName = training.TrainingName,
                        TrainingCredits = training.TrainingCredits,
                        TrainingId = training.TrainingId,
                        Completed = false,
                        takeTraining = DateTime.Now,
                        userId = newuser.userId
                    };
                    await dataContext.UserTraining.AddAsync(usertraining);
                }

                //Education 
                var educations = await dataContext.Education.ToListAsync();
                
                // The loop adds one not-completed UserEducation row for every Education row,
                // copying the name and credits.
                foreach(var education in educations)
                {
                    UserEducation usereducation = new UserEducation
                    {
                        EducationId = education.EducationId,
                        EducationName = education.EducationName,
                        EducationCredits = education.EducationCredits,
                        Completed = false,
                        userId = newuser.userId
                    };
                    await dataContext.UserEducation.AddAsync(usereducation);
                }
                //EMobs
                var emobs = await dataContext.EMobility.ToListAsync();

                // The loop adds one UserEMobility row per vehicle, starting un-rented with both
                // RentStart and RentEnd set to the signup time and the catalogue rent price
                // copied.
                foreach(var emob in emobs)
                {
                    UserEMobility usermob = new UserEMobility
                    {
                        userId = newuser.userId,
                        EMobilityId = emob.EMobilityId,
                        EMobilityName = emob.EMobilityName,
                        RentPrice = emob.RentPrice,
                        Rent = false,
                        RentStart = DateTime.Now,
                        RentEnd = DateTime.Now
                    };
                    await dataContext.UserEMobility.AddAsync(usermob);
                }
                //Appliances
                var appliances = await dataContext.Appliances.ToListAsync();

                // The loop adds one unbought UserAppliance row per appliance, copying its name and
                // price.
                foreach(var appliance in appliances)
                {
                    UserAppliance userappliance = new UserAppliance
                    {
                        userId = newuser.userId,
                        ApplianceId = appliance.ApplianceId,
                        Name = appliance.Name,
                        Price = appliance.Price,
                        bought = false
                    };
                    await dataContext.UserAppliance.AddAsync(userappliance);
                }


                // This single save writes every catalogue row added above, together with any
                // FamilyId, CommunityId or HouseId set on newuser since its first save.
                var saveResponse =await dataContext.SaveChangesAsync();
                if (saveResponse >= 0)
                {
                    // A successful signup returns only the username; tokens are obtained
                    // separately through LoginAsync.
                    return new SignUpResponse
                    {
                        Success = true,
                        Username = newuser.Username
                    };
                }
                else
                {
                    return new SignUpResponse
                    {
                        Success = false,
                        Error = "Unable to save the user",
                        ErrorCode = "S05"
                    };
                }

            }
        }
    }
}
