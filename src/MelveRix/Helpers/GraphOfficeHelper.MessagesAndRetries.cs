/*
 * Converts MAPI messages from a folder tree into Microsoft Graph message models, and supplies the
 * retry logic for Graph traffic. GetMessagesAsync walks the tree and pairs each message with its
 * folder name; BuildGraphMessage then maps one pair, using GetRecipients and GetSender for the
 * addresses. ResilientRetryHandler sits in the HTTP pipeline and resends throttled or failed
 * requests, waiting for connectivity and backing off between attempts. The static helpers decide
 * whether a ServiceException looks transient and how long to wait before the next attempt. Dispose
 * releases the Graph client.
 */
using Avalonia.Threading;
using Aspose.Email;
using Aspose.Email.Mapi;
using Microsoft.Graph;
using Microsoft.Graph.Models;
using MelveRix.Models;
using MelveRix.ViewModels;
using Microsoft.Kiota.Abstractions.Authentication;
using Microsoft.Graph.Users.Item.MailFolders.Item.ChildFolders;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace MelveRix.Helpers
{
    public partial class GraphOfficeHelper : IDisposable
    {
        /// <summary>
        /// Maps one MAPI message to a Graph message; the folder name only decides whether the
        /// non-draft marker is added, so the same MAPI message can map differently depending on its
        /// folder.
        /// </summary>
        private Microsoft.Graph.Models.Message BuildGraphMessage(MapiMessage message, string folderDisplayName)
        {
            // Both timestamps are converted to UTC and written in the round-trip "o" format, so
            // the extended properties below receive an unambiguous ISO 8601 string.
            string deliveryIso = message.DeliveryTime.ToUniversalTime().ToString("o");

            // A ClientSubmitTime of DateTime.MinValue counts as unset, and the delivery time is
            // reused so that both date properties always get a value.
            string clientIso = message.ClientSubmitTime != DateTime.MinValue
                ? message.ClientSubmitTime.ToUniversalTime().ToString("o")
                : deliveryIso;


            // The HTML body wins whenever it is non-empty, with the content type set to match.
            // Otherwise the plain body is used, or an empty string if that is null. A null subject
            // becomes "(No Subject)", and the read state comes from the MSGFLAG_READ bit.
            var graphMessage = new Microsoft.Graph.Models.Message
            {
                Subject = message.Subject ?? "(No Subject)",

                Body = new ItemBody
                {
                    ContentType = !string.IsNullOrEmpty(message.BodyHtml)
                        ? BodyType.Html
                        : BodyType.Text,

                    Content = !string.IsNullOrEmpty(message.BodyHtml)
                        ? message.BodyHtml
                        : message.Body ?? string.Empty
                },

                ToRecipients = GetRecipients(message, MapiRecipientType.MAPI_TO)
                    .Select(r => new Recipient
                    {
                        EmailAddress = r
                    })
                    .ToList(),

                CcRecipients = GetRecipients(message, MapiRecipientType.MAPI_CC)
                    .Select(r => new Recipient
                    {
                        EmailAddress = r
                    })
                    .ToList(),

                BccRecipients = GetRecipients(message, MapiRecipientType.MAPI_BCC)
                    .Select(r => new Recipient
                    {
                        EmailAddress = r
                    })
                    .ToList(),

                From = new Recipient
                {
                    EmailAddress = GetSender(message)
                },

                IsRead = message.Flags
                            .HasFlag(MapiMessageFlags.MSGFLAG_READ),

                Categories = message.Categories?.ToList() ?? new List<string>(),

                Importance = Importance.Normal,

                // Preserve original dates using extended properties
                SingleValueExtendedProperties =
                new List<SingleValueLegacyExtendedProperty>
                {
                    new SingleValueLegacyExtendedProperty
                    {
                        // The delivery time goes into the 0x0E06 SystemTime property and the
                        // client submit time into 0x0039, so the stored message carries these
                        // dates rather than values assigned at creation.
                        Id = "SystemTime 0x0E06",
                        Value = deliveryIso
                    },
                    new SingleValueLegacyExtendedProperty
                    {
                        Id = "SystemTime 0x0039",
                        Value = clientIso
                    }
                }
            };

            // Mark messages outside the Drafts folder as non-draft
            if (!folderDisplayName.Equals("Drafts", StringComparison.OrdinalIgnoreCase))
            {
                // For every folder except one named "Drafts" (compared case-insensitively), the
                // integer 4 is appended to property 0x0E07.
                graphMessage.SingleValueExtendedProperties.Add(
                    new SingleValueLegacyExtendedProperty
                    {
                        Id = "Integer 0x0E07",
                        Value = "4"
                    });
            }

            // Preserve message importance
            var importance =
                message.GetPropertyInt32(
                    MapiPropertyTag.PR_IMPORTANCE);

            // A PR_IMPORTANCE of 2 maps to High and 0 maps to Low; any other value keeps the
            // Normal set in the initializer.
            if (importance == 2)
            {
                graphMessage.Importance = Importance.High;
            }
            else if (importance == 0)
            {
                graphMessage.Importance = Importance.Low;
            }

            return graphMessage;
        }

        /// <summary>
        /// Depth-first, pre-order walk. A node's own messages are yielded before any of its
        /// children's, and each message is paired with the display name of the node that directly
        /// holds it. Recursion depth equals tree depth.
        /// </summary>
        private async IAsyncEnumerable<(MapiMessage, string)> GetMessagesAsync(
     TreeNode node)
        {
            foreach (var msg in node.Messages)
            {
                yield return (msg, node.DisplayName);
            }

            foreach (var child in node.Children)
            {
                await foreach (var item in GetMessagesAsync(child))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Keeps only recipients of the requested type that have a non-null, non-empty address, so
        /// address-less entries are dropped. The display name falls back to the address when it is
        /// null.
        /// </summary>
        private List<EmailAddress> GetRecipients(
    MapiMessage message,
    MapiRecipientType type)
        {
            return message.Recipients
                .Where(r =>
                    r.RecipientType == type &&
                    !string.IsNullOrEmpty(r.EmailAddress))
                .Select(r => new EmailAddress
                {
                    Address = r.EmailAddress,
                    Name = r.DisplayName ?? r.EmailAddress
                })
                .ToList();
        }

        /// <summary>
        /// Only a null sender address falls back to viewModel.UserEmail; an empty string is kept as
        /// is. The name falls back first to the sender address, then to UserEmail.
        /// </summary>
        private EmailAddress GetSender(MapiMessage message)
        {
            return new EmailAddress
            {
                Address =
                    message.SenderEmailAddress
                    ?? viewModel.UserEmail,

                Name =
                    message.SenderName
                    ?? message.SenderEmailAddress
                    ?? viewModel.UserEmail
            };
        }

        /// <summary>
        /// Disposes the Graph client when one exists; SuppressFinalize stops the runtime from
        /// queuing a finalizer for this object.
        /// </summary>
        public void Dispose()
        {
            _graphClient?.Dispose();
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// HTTP pipeline handler that resends a request on throttling status codes, network errors
        /// and timeouts, up to a fixed retry count, waiting out offline periods between attempts.
        /// </summary>
        private sealed class ResilientRetryHandler : DelegatingHandler
        {
            private readonly int _maxRetries;
            private readonly TimeSpan _baseDelay;
            private readonly TimeSpan _maxDelay;

            public ResilientRetryHandler(
                int maxRetries,
                TimeSpan baseDelay,
                TimeSpan maxDelay)
            {
                // A negative count is clamped to 0, which disables retries: the first response is
                // returned and exceptions propagate.
                _maxRetries = Math.Max(0, maxRetries);
                _baseDelay = baseDelay;
                _maxDelay = maxDelay;
            }

            /// <summary>
            /// Loops until a response needs no retry or an exception escapes its filter. The
            /// attempt counter grows by one per retry, so at most _maxRetries + 1 sends happen.
            /// </summary>
            protected override async Task<HttpResponseMessage> SendAsync(
                HttpRequestMessage request,
                CancellationToken cancellationToken)
            {
                int attempt = 0;

                while (true)
                {
                    HttpResponseMessage? response = null;

                    try
                    {
                        // Before every send, including the first, the handler pauses while
                        // ConnectivityHelper reports being offline.
                        await ConnectivityHelper
                            .WaitIfOfflineAsync(cancellationToken)
                            .ConfigureAwait(false);

                        response = await base.SendAsync(request, cancellationToken)
                            .ConfigureAwait(false);

                        // Once attempt reaches _maxRetries, the last response is returned
                        // unchanged even when it is a 429 or 503, so callers still see the failure
                        // status.
                        if (!ShouldRetry(response, attempt))
                            return response;

                        TimeSpan delay = GetDelay(response, attempt);

                        // The delay is read from the headers first, then the rejected response is
                        // disposed before waiting, because it is not returned to the caller.
                        response.Dispose();

                        // The wait ends on whichever finishes first, the computed delay or the
                        // next online signal, so a reconnect can cut a long backoff short.
                        await Task.WhenAny(
                            Task.Delay(delay, cancellationToken),
                            ConnectivityHelper.WaitForNextOnlineAsync(cancellationToken)
                        ).ConfigureAwait(false);

                        attempt++;
                    }
                    catch (HttpRequestException)
                        when (attempt < _maxRetries)
                    {
                        // A network failure is retried only while attempts remain. On the last
                        // attempt the filter is false and the HttpRequestException reaches the
                        // caller.
                        await Task.WhenAny(
                            Task.Delay(GetBackoffDelay(attempt), cancellationToken),
                            ConnectivityHelper.WaitForNextOnlineAsync(cancellationToken)
                        ).ConfigureAwait(false);

                        attempt++;
                    }
                    catch (TaskCanceledException)
                        when (!cancellationToken.IsCancellationRequested &&
                              attempt < _maxRetries)
                    {
                        // A TaskCanceledException while the caller's token is not cancelled is
                        // treated as a timeout and retried. Caller-requested cancellation is never
                        // caught here.
                        await Task.WhenAny(
                            Task.Delay(GetBackoffDelay(attempt), cancellationToken),
                            ConnectivityHelper.WaitForNextOnlineAsync(cancellationToken)
                        ).ConfigureAwait(false);

                        attempt++;
                    }
                }
            }

            private bool ShouldRetry(
                HttpResponseMessage response,
                int attempt)
            {
                // No retry is allowed once the budget is used up, whatever the status.
                if (attempt >= _maxRetries)
                    return false;

                int statusCode =
                    (int)response.StatusCode;

                if (statusCode == 429 ||   // Too Many Requests
                    statusCode == 503 ||   // Service Unavailable
                    statusCode == 504)     // Gateway Timeout
                {
                    return true;
                }

                // A 403 counts as retryable only when it carries a Retry-After header; a plain 403
                // is returned immediately.
                if (statusCode == 403 &&
                    response.Headers.Contains("Retry-After"))
                {
                    return true;
                }

                return false;
            }
            /// <summary>
            /// Prefers the server's Retry-After value, which may be seconds or an HTTP date, and
            /// otherwise falls back to exponential backoff.
            /// </summary>
            private TimeSpan GetDelay(
                HttpResponseMessage response,
                int attempt)
            {
                if (response.Headers.TryGetValues("Retry-After",
                    out var values))
                {
                    string? retryAfter =
                        values.FirstOrDefault();

                    if (int.TryParse(retryAfter, out int seconds)
                        && seconds >= 0)
                    {
                        // A numeric Retry-After is used as given and is not capped by _maxDelay;
                        // for example, "600" yields a ten-minute wait.
                        return TimeSpan.FromSeconds(seconds);
                    }

                    if (DateTimeOffset.TryParse(
                            retryAfter,
                            out var date))
                    {
                        TimeSpan diff =
                            date - DateTimeOffset.UtcNow;

                        // A date-form value is used only when it lies in the future and closer
                        // than _maxDelay. Past or too distant dates fall through to backoff.
                        if (diff > TimeSpan.Zero &&
                            diff < _maxDelay)
                        {
                            return diff;
                        }
                    }
                }

                return GetBackoffDelay(attempt);
            }

            /// <summary>
            /// Doubles the base delay per attempt and adds 50–249 ms of jitter, then caps the total
            /// at _maxDelay. For example, base 1 s and attempt 2 give 4000 ms plus jitter, so
            /// 4050–4249 ms.
            /// </summary>
            private TimeSpan GetBackoffDelay(int attempt)
            {
                int jitter = new Random().Next(50, 250);

                double total =
                    (_baseDelay.TotalMilliseconds *
                     Math.Pow(2, attempt)) + jitter;

                return TimeSpan.FromMilliseconds(
                    Math.Min(
                        _maxDelay.TotalMilliseconds,
                        total));
            }
        }
        /// <summary>
        /// Classifies a Graph ServiceException as transient from its status code and from keywords
        /// in its message text, compared case-insensitively.
        /// </summary>
        internal static bool ShouldRetryGraphCall<T>(ServiceException ex)
        {
            int status = ex.ResponseStatusCode;
            string body = ex.Message ?? string.Empty;

            // Temporary system saturation
            if (status == 429 || status == 503 || status == 504)
                return true;

            // Microsoft Graph tenant throttling
            if (status == 403 &&
                body.Contains("applicationThrottled", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            // An "IncomingBytes limit" message counts as retryable whatever the status code.
            if (body.Contains("IncomingBytes limit", StringComparison.OrdinalIgnoreCase))
                return true;

            // Exchange / Graph surface throttling
            if (body.Contains("TooManyRequests", StringComparison.OrdinalIgnoreCase) ||
                body.Contains("Throttled", StringComparison.OrdinalIgnoreCase) ||
                body.Contains("temporarily unavailable", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses an integer Retry-After header when present, capped at 120 s. Date-form values are
        /// not parsed here and fall to the backoff.
        /// </summary>
        internal static TimeSpan GetAdaptiveDelay<T>(
            ServiceException ex,
            int attempt)
        {
            // Server provided explicit wait
            if (ex.ResponseHeaders != null &&
                ex.ResponseHeaders.TryGetValues(
                    "Retry-After",
                    out var values))
            {
                // Guards against the header lookup yielding a null sequence before the first value
                // is read.
                if (values is { } enumerable)
                {
                    string? retryValue = enumerable.FirstOrDefault();

                    if (int.TryParse(retryValue, out int seconds) &&
                        seconds >= 0)
                    {
                        return TimeSpan.FromSeconds(
                            Math.Min(120, seconds));
                    }
                }
            }

            // Bounded exponential backoff
            double backoffSeconds = Math.Min(
                60,
                Math.Pow(2, attempt + 1));

            // The backoff is 2^(attempt+1) seconds capped at 60: attempt 0 gives 2 s, attempt 4
            // gives 32 s, and attempt 5 (64 s) is capped to 60 s.
            return TimeSpan.FromSeconds(backoffSeconds);
        }
        /// <summary>
        /// Reads Retry-After as seconds (capped at 120) or as a future date. Any exception while
        /// reading the headers is swallowed, so the method always returns a jittered backoff
        /// instead of throwing.
        /// </summary>
        internal static TimeSpan GetAdaptiveBackoffDelay(
            ServiceException ex,
            int attempt)
        {
            try
            {
                if (ex.ResponseHeaders != null &&
                    ex.ResponseHeaders.TryGetValues(
                        "Retry-After",
                        out var values))
                {
                    string? retryAfter = values.FirstOrDefault();

                    if (int.TryParse(retryAfter, out int sec)
                        && sec >= 0)
                    {
                        return TimeSpan.FromSeconds(
                            Math.Min(120, sec));
                    }

                    if (DateTimeOffset.TryParse(
                            retryAfter,
                            out var resetDate))
                    {
                        var diff =
                            resetDate - DateTimeOffset.UtcNow;

                        if (diff > TimeSpan.Zero)
                        {
                            // A future reset date is returned uncapped, unlike the numeric form.
                            return diff;
                        }
                    }
                }
            }
            catch
            {
                // safe ignore
            }

            // The exponent stops at 10 and the base is capped at 30 000 ms before 100–399 ms of
            // jitter is added, so the result never exceeds 30 399 ms. For example, attempt 3 gives
            // 2000 ms plus jitter, and attempt 7 (32 000 ms) is capped to 30 000 ms plus jitter.
            int jitter = new Random().Next(100, 400);

            return TimeSpan.FromMilliseconds(
                Math.Min(
                    30_000,
                    Math.Pow(2, Math.Min(10, attempt)) * 250)
                    + jitter);
        }
        /// <summary>
        /// Computes the same result as GetAdaptiveBackoffDelay: Retry-After seconds capped at 120,
        /// a future date used as is, otherwise a jittered 250 ms × 2^min(10, attempt) capped at 30
        /// s.
        /// </summary>
        internal static TimeSpan GetRetryBackoffDelay(
            ServiceException ex,
            int attempt)
        {
            try
            {
                if (ex.ResponseHeaders != null &&
                    ex.ResponseHeaders.TryGetValues(
                        "Retry-After",
                        out var headerValues))
                {
                    string? headerValue = headerValues.FirstOrDefault();

                    if (int.TryParse(headerValue, out int waitSeconds)
                        && waitSeconds >= 0)
                    {
                        return TimeSpan.FromSeconds(
                            Math.Min(120, waitSeconds));
                    }

                    if (DateTimeOffset.TryParse(
                            headerValue,
                            out var retryAt))
                    {
                        var remaining =
                            retryAt - DateTimeOffset.UtcNow;

                        if (remaining > TimeSpan.Zero)
                        {
                            return remaining;
                        }
                    }
                }
            }
            catch
            {
                // safe ignore
            }

            int randomOffset = new Random().Next(100, 400);

            return TimeSpan.FromMilliseconds(
                Math.Min(
                    30_000,
                    Math.Pow(2, Math.Min(10, attempt)) * 250)
                    + randomOffset);
        }
    }
}
