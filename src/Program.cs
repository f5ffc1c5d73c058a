/*
 * Builds and runs the web API. It registers the MySQL DataContext and the scoped services,
 * validates JWT bearer tokens, and adds controllers whose JSON output skips reference cycles. It
 * then creates the schema if it is missing and starts serving. Each request passes through
 * authentication, then authorization, then reaches its controller.
 */
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.EntityFrameworkCore;
using Microsoft.IdentityModel.Tokens;
using TorroNo.Data;
using TorroNo.Helpers;
using TorroNo.Interfaces;
using TorroNo.Services;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddDbContext<DataContext>(options => options.UseMySQL(builder.Configuration.GetConnectionString("DefaultConnection")!));

builder.Services.AddScoped<IUserService, UserService>();
builder.Services.AddScoped<ITokenService, TokenService>();
builder.Services.AddScoped<IDashboardService, DashboardService>();
builder.Services.AddScoped<ITrainingService, TrainingService>();
builder.Services.AddScoped<IUserAppliancesService, UserAppliancesService>();
builder.Services.AddScoped<IWalletService, WalletService>();
builder.Services.AddScoped<IEducationService, EducationService>();
builder.Services.AddScoped<IEMobilityInterface, EMobilityService>();
builder.Services.AddScoped<ICommunityService, CommunityService>();
builder.Services.AddScoped<IFamilyService, FamilyService>();
builder.Services.AddScoped<IHouseService, HouseService>();

// Accepts the tokens that TokenHelper issues
TokenHelper.Secret = builder.Configuration["JWT:SecurityKey"]!;
builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme).AddJwtBearer(options =>
{
    options.TokenValidationParameters = new TokenValidationParameters
    {
        ValidIssuer = TokenHelper.Issuer,
        ValidAudience = TokenHelper.Audience,
        IssuerSigningKey = new SymmetricSecurityKey(Convert.FromBase64String(TokenHelper.Secret))
    };
});

builder.Services.AddControllers().AddJsonOptions(options => options.JsonSerializerOptions.ReferenceHandler = ReferenceHandler.IgnoreCycles);

var app = builder.Build();

using (var scope = app.Services.CreateScope())
{
    // EnsureCreated builds the tables only when the database is absent; it never alters an
    // existing schema.
    scope.ServiceProvider.GetRequiredService<DataContext>().Database.EnsureCreated();
}

// This order lets the bearer token set the user before any access rule is checked.
app.UseAuthentication();
app.UseAuthorization();
app.MapControllers();

app.Run();
