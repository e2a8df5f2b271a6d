// Stands in for the BellaTo backend, Google Places and Stripe: the places service, the payment service's card tokens, and the stored images.
using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace BellaTo.Server
{
    public partial class StubServer
    {
        void MapOutside(WebApplication app)
        {
            app.MapGet("/images/{imageId}", (string imageId) =>
            {
                lock (State)
                    return State.Images.TryGetValue(imageId, out var image) ? Results.Bytes(image.Bytes, image.ContentType) : Results.NotFound();
            });

            // Places whose name and address hold every word of the input.
            app.MapGet("/maps/api/place/autocomplete/json", (string input, string key) =>
            {
                if (string.IsNullOrEmpty(key))
                    return Results.Ok(new { predictions = new object[0], status = "REQUEST_DENIED", error_message = "You must use an API key to authenticate each request." });
                var words = (input ?? "").Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                lock (State)
                {
                    var predictions = State.Places.Where(p => words.Length > 0 && words.All(w => (p.Name + " " + p.FormattedAddress).Contains(w, StringComparison.OrdinalIgnoreCase)))
                        .Select(p => new { description = p.FormattedAddress, place_id = p.PlaceId }).ToList();
                    return Results.Ok(new { predictions, status = predictions.Count > 0 ? "OK" : "ZERO_RESULTS" });
                }
            });

            // The details of a place; its address components are read off "street, city, ST zip, country".
            app.MapGet("/maps/api/place/details/json", (string placeid, string key) =>
            {
                if (string.IsNullOrEmpty(key))
                    return Results.Ok(new { status = "REQUEST_DENIED", error_message = "You must use an API key to authenticate each request." });
                PlaceRecord place;
                lock (State)
                    place = State.Places.FirstOrDefault(p => p.PlaceId == placeid);
                if (place == null)
                    return Results.Ok(new { html_attributions = new object[0], status = "NOT_FOUND" });
                var parts = place.FormattedAddress.Split(", ");
                var street = parts[0].Split(' ', 2);
                var stateZip = parts.Length > 2 ? parts[2].Split(' ') : new string[0];
                var components = new[]
                {
                    new { long_name = street[0], short_name = street[0], types = new[] { "street_number" } },
                    new { long_name = street.Length > 1 ? street[1] : "", short_name = street.Length > 1 ? street[1] : "", types = new[] { "route" } },
                    new { long_name = parts.ElementAtOrDefault(1), short_name = parts.ElementAtOrDefault(1), types = new[] { "locality", "political" } },
                    new { long_name = stateZip.FirstOrDefault(), short_name = stateZip.FirstOrDefault(), types = new[] { "administrative_area_level_1", "political" } },
                    new { long_name = stateZip.LastOrDefault(), short_name = stateZip.LastOrDefault(), types = new[] { "postal_code" } },
                    new { long_name = parts.LastOrDefault(), short_name = parts.LastOrDefault(), types = new[] { "country", "political" } }
                };
                return Results.Ok(new
                {
                    html_attributions = new object[0],
                    result = new
                    {
                        address_components = components,
                        formatted_address = place.FormattedAddress,
                        geometry = new { location = new { lat = place.Lat, lng = place.Lng } },
                        name = place.Name,
                        place_id = place.PlaceId,
                        types = new[] { "street_address" },
                        vicinity = parts[0] + ", " + parts.ElementAtOrDefault(1)
                    },
                    status = "OK"
                });
            });

            // A card token made from the card it is sent; the card is checked as the payment
            // service checks it (number, expiry, CVC), with its errors.
            app.MapPost("/v1/tokens", async (HttpContext c) =>
            {
                if (!c.Request.Headers.Authorization.ToString().StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
                    return StripeError(401, "invalid_request_error", null, "You did not provide an API key.");
                var form = await c.Request.ReadFormAsync();
                var number = new string(Field(form, "card[number]")?.Where(char.IsDigit).ToArray() ?? new char[0]);
                long.TryParse(Field(form, "card[exp_month]"), out var month);
                long.TryParse(Field(form, "card[exp_year]"), out var year);
                var cvc = Field(form, "card[cvc]") ?? "";
                if (year < 100)
                    year += 2000;
                if (number.Length < 12 || number.Length > 19 || !Luhn(number))
                    return StripeError(402, "card_error", "incorrect_number", "Your card number is incorrect.");
                if (month < 1 || month > 12)
                    return StripeError(402, "card_error", "invalid_expiry_month", "Your card's expiration month is invalid.");
                if (year < DateTime.Today.Year || (year == DateTime.Today.Year && month < DateTime.Today.Month))
                    return StripeError(402, "card_error", "invalid_expiry_year", "Your card's expiration year is invalid.");
                if (cvc.Length < 3 || cvc.Length > 4 || !cvc.All(char.IsDigit))
                    return StripeError(402, "card_error", "invalid_cvc", "Your card's security code is invalid.");
                var brand = number[0] == '4' ? "Visa" : number.StartsWith("34") || number.StartsWith("37") ? "American Express"
                    : number[0] == '5' || number[0] == '2' ? "MasterCard" : number[0] == '6' ? "Discover" : "Unknown";
                var card = new StripeCardRecord { Brand = brand, Last4 = number.Substring(number.Length - 4), ExpMonth = month, ExpYear = year };
                var id = "tok_" + Guid.NewGuid().ToString("N").Substring(0, 24);
                lock (State)
                    State.StripeTokens[id] = card;
                return Results.Ok(new
                {
                    id,
                    @object = "token",
                    card = new
                    {
                        id = "card_" + Guid.NewGuid().ToString("N").Substring(0, 24),
                        @object = "card",
                        brand,
                        last4 = card.Last4,
                        exp_month = month,
                        exp_year = year,
                        funding = "credit",
                        cvc_check = "unchecked"
                    },
                    client_ip = c.Connection.RemoteIpAddress?.ToString(),
                    created = DateTimeOffset.Now.ToUnixTimeSeconds(),
                    livemode = false,
                    type = "card",
                    used = false
                });
            });
        }

        static IResult StripeError(int status, string type, string code, string message) =>
            Results.Json(new { error = new { type, code, message } }, statusCode: status);

        static bool Luhn(string digits)
        {
            var sum = 0;
            for (int i = 0; i < digits.Length; i++)
            {
                var d = digits[digits.Length - 1 - i] - '0';
                if (i % 2 == 1)
                    d = d * 2 > 9 ? d * 2 - 9 : d * 2;
                sum += d;
            }
            return sum % 10 == 0;
        }
    }
}
