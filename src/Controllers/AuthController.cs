/*
 * Exposes the login, token refresh, registration and logout endpoints under api/Auth. Each action
 * checks its input, hands the work to IUserService or ITokenService, and turns the service's
 * Success flag into a status code. Refresh first asks the token service to validate the presented
 * refresh token and only then asks it for a new access and refresh token pair. Only logout carries
 * [Authorize]; it takes the caller's id from the token claims through the base class.
 */
using TorroNo.Interfaces;
using TorroNo.Requests;
using TorroNo.Models;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.IdentityModel.Tokens;
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading.Tasks;

namespace TorroNo.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class AuthController : BaseApiController
    {
	    private readonly IUserService userService;
        private readonly ITokenService tokenService;

        public AuthController(IUserService userService, ITokenService tokenService)
        {
            this.userService = userService;
			 this.tokenService = tokenService;
        }

        [HttpPost]
        [Route("login")]
        public async Task<IActionResult> Login(LoginRequest loginRequest)
        {
			// A null body or an empty username or password is rejected with 400 and code L01
			// before the user service is ever called.
			if (loginRequest == null || string.IsNullOrEmpty(loginRequest.Username) || string.IsNullOrEmpty(loginRequest.Password))
                return BadRequest(new Responses.TokenResponse { Error="Missing login details", ErrorCode="L01" });

			var loginResponse = await userService.LoginAsync(loginRequest);
			
            // On failure only the error code and message go back with 401, not the whole login
            // response.
            if (!loginResponse.Success)
                return Unauthorized(new { loginResponse.ErrorCode, loginResponse.Error });

			return Ok(loginResponse);
        }

		[HttpPost]
		[Route("refresh_token")]
		public async Task<IActionResult> RefreshToken(RefreshTokenRequest refreshTokenRequest)
		{
			// A UserId of 0 counts as missing, so a request with UserId 0 gets 400 with code R01
			// before the token service is called.
			if (refreshTokenRequest == null || string.IsNullOrEmpty(refreshTokenRequest.RefreshToken) || refreshTokenRequest.UserId==0)
				return BadRequest(new Responses.TokenResponse { Error="Missing refresh token details", ErrorCode="R01" });
		 
			Responses.ValidateRefreshTokenResponse validateRefreshTokenResponse = await tokenService.ValidateRefreshTokenAsync(refreshTokenRequest);
			 
			// Token generation is reached only after validation succeeds, and the new pair is
			// issued for the user id returned by validation rather than the one in the request
			// body.
			if (!validateRefreshTokenResponse.Success)
				return UnprocessableEntity(validateRefreshTokenResponse);

			(string accessToken, string refreshToken) = await tokenService.GenerateTokensAsync(validateRefreshTokenResponse.userId);
 
			return Ok(new { accessToken, refreshToken });
		}

		[HttpPost]
        [Route("register")]
        public async Task<IActionResult> Signup(SignUpRequest signupRequest)
        {
	        // Model-binding messages are joined with commas into one 400 response with code S01;
	        // if ModelState is invalid yet yields no messages, execution falls through to the
	        // service.
	        if (!ModelState.IsValid)
            {
                var errors = ModelState.Values.SelectMany(x => x.Errors.Select(c => c.ErrorMessage)).ToList();
				
                if (errors.Any())
                    return BadRequest(new Responses.TokenResponse { Error = string.Join(",", errors) ?? "", ErrorCode="S01" });
            }
			
			var signupResponse = await userService.SignupAsync(signupRequest);

            if (!signupResponse.Success)
				return UnprocessableEntity(signupResponse);

			// On success only the username is returned, not the full signup response.
			return Ok(signupResponse.Username);
        }

		[Authorize]
		[HttpPost]
		[Route("logout")]
		public async Task<IActionResult> Logout()
		{
			// UserID is parsed from the caller's NameIdentifier claim on every access.
			var logout = await userService.LogoutAsync(UserID);
			if (!logout.Success)
				return UnprocessableEntity(logout);
			else
				return Ok();
		}
	}
}
