// Stand-ins for the outside services the site calls, for tests and local runs on 127.0.0.1:
// - the SendGrid mail API (POST /v3/mail/send): each mail it gets is written as a text file to the
//   folder stubs/mail (setting "MailFolder");
// - the Odoo pharmacy API (POST /pharmacy, header X-API-KEY): checks the key (setting
//   "OdooApiKey"), gives each pharmacy an id and keeps it in memory; it answers in the
//   PascalCase shape ApiPharmacyResponse reads: { Message, Data: { Pharmacy: { Id, ... } }, Error }.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();
string mailFolder = Path.GetFullPath(app.Configuration["MailFolder"] ?? "mail");
string mailKey = app.Configuration["MailApiKey"] ?? "stub-key";
string odooKey = app.Configuration["OdooApiKey"] ?? "obvaria-odoo-key";
var pharmacies = new ConcurrentDictionary<int, JsonNode>();
int lastId = 0;
Directory.CreateDirectory(mailFolder);

app.MapGet("/", () => "stubs");

app.MapPost("/v3/mail/send", async (HttpRequest request) =>
{
    if (request.Headers.Authorization.ToString() != "Bearer " + mailKey)
    {
        return Results.Unauthorized();
    }
    var mail = await JsonNode.ParseAsync(request.Body);
    var text = new StringBuilder();
    foreach (var to in mail["personalizations"].AsArray().SelectMany(x => x["to"].AsArray()))
    {
        text.AppendLine("To: " + to["email"]);
    }
    text.AppendLine("From: " + mail["from"]?["email"]);
    text.AppendLine("Subject: " + (mail["subject"] ?? mail["personalizations"][0]["subject"]));
    text.AppendLine();
    foreach (var content in mail["content"]?.AsArray() ?? new JsonArray())
    {
        text.AppendLine(content["value"]?.ToString());
    }
    File.WriteAllText(Path.Combine(mailFolder, DateTime.UtcNow.ToString("yyyyMMddHHmmssfff") + "-" + Guid.NewGuid().ToString("N") + ".txt"), text.ToString());
    return Results.StatusCode(202);
});

app.MapPost("/pharmacy", async (HttpRequest request) =>
{
    if (request.Headers["X-API-KEY"].ToString() != odooKey)
    {
        return Results.Json(new JsonObject { ["Message"] = "Acceso denegado.", ["Error"] = new JsonObject { ["Code"] = "unauthorized", ["Msg"] = "API KEY inválida." } }, statusCode: 401);
    }
    var pharmacy = await JsonNode.ParseAsync(request.Body);
    int id = Interlocked.Increment(ref lastId);
    pharmacy["Id"] = id;
    pharmacies[id] = pharmacy;
    return Results.Json(new JsonObject { ["Message"] = "Farmacia creada.", ["Data"] = new JsonObject { ["Pharmacy"] = pharmacy.DeepClone() } });
});

app.Run();
