/*
 * Sends prepared MAPI messages to a mailbox as Microsoft Graph JSON batch posts, then checks each
 * request's status code or response body, uploads non-inline attachments separately for messages
 * that have them, and records outcomes in the IncrementalHelper tracker. Items hit by a failed
 * batch post, a non-2xx status or an unreadable response go back on the shared _retryQueue with
 * their attempt count raised by one; other exceptions are counted as failed and marked "F".
 * MigrateBatch posts to viewModel.TargetMailbox and advances the view model's progress, while
 * MigrateFailedBatch posts to history.UserEmail, clears each recovered failure from the tracker
 * and raises history.RetryFailedCount. The public UploadFailedAttachmentsAsync re-reads messages
 * from MBOX or EML files for attachments the tracker lists as failed and uploads them one by one,
 * holding history.IsFailedAttachmentProcessing true while it runs.
 */
using Aspose.Email.Mapi;
using Avalonia.Threading;
using Microsoft.Graph;
using Microsoft.Graph.Models;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace MelveRix.Helpers
{
    public partial class GraphOfficeHelper
    {
        /// <summary>
        /// Posts one prepared batch and returns how many messages were migrated or failed in this
        /// call; items re-queued for another attempt are counted in neither total.
        /// </summary>
        private async Task<(int Success, int Failed)> MigrateBatch(List<(MapiMessage Mapi, int EstimatedBytes, string EntryId, string FolderId, string FolderName, int Index, int Attempt)> preparedBatch,
            IncrementalHelper tracker, CancellationToken token)
        {
            int success = 0;
            int failed = 0;

            // A null or empty batch returns (0, 0) without touching the retry queue.
            if (preparedBatch == null || preparedBatch.Count == 0) return (success, failed);

            // The first item's folder name labels progress and log lines for the whole batch, so
            // items from other folders would be shown under that name.
            string folderDisplayName = preparedBatch[0].FolderName;

            try
            {
                // The collection holds at most GraphBatchMaxRequests steps per batch and is sent
                // as a single PostAsync call below.
                BatchRequestContentCollection batchRequestContentCollection = new BatchRequestContentCollection(this._graphClient.RequestAdapter, GraphBatchMaxRequests);

                Dictionary<string, (MapiMessage Mapi, int EstimatedBytes, string EntryId, string FolderId, string FolderName, int Index, int Attempt)> requestIdToContext = new Dictionary<string, (MapiMessage Mapi, int EstimatedBytes, string EntryId, string FolderId, string FolderName, int Index, int Attempt)>(preparedBatch.Count);
                Dictionary<string, bool> requestIdToHasAttachments = new Dictionary<string, bool>(preparedBatch.Count);

                foreach (var item in preparedBatch)
                {
                    // Cancellation here skips the retry queue entirely: the outer handler rethrows
                    // it, so none of this batch is re-queued.
                    token.ThrowIfCancellationRequested();

                    // An exception from building a message or adding a step reaches the outer
                    // catch, which re-queues the entire prepared batch.
                    var graphMessage = BuildGraphMessage(item.Mapi, item.FolderName);
                    var requestInfo = this._graphClient.Users[viewModel.TargetMailbox].MailFolders[item.FolderId].Messages
                        .ToPostRequestInformation(graphMessage, null);
                    // The header carries the message's entry id, so each retry of the same message
                    // sends the same key.
                    requestInfo.Headers.Add("Idempotency-Key", item.EntryId);

                    // The returned request id is the only link between a batch response and its
                    // source item, so the context and attachment flag are stored under it.
                    string requestId = await batchRequestContentCollection.AddBatchRequestStepAsync(requestInfo);

                    requestIdToContext[requestId] = item;
                    // The attachment flag is taken here, before the post, and later decides
                    // whether a 2xx status is enough or the response body must be read for the new
                    // message id.
                    requestIdToHasAttachments[requestId] = (item.Mapi.Attachments != null && item.Mapi.Attachments.Count > 0);
                }

                BatchResponseContentCollection? batchResponse = null;
                try
                {
                    // Any exception from the batch post but cancellation is swallowed here and
                    // handled as a null response, which re-queues the whole batch below rather than
                    // reaching the outer catch.
                    batchResponse = await ExecuteWithRetryAsync(() => this._graphClient.Batch.PostAsync(batchRequestContentCollection, token),
                        "PostBatchRequest", token).ConfigureAwait(false);
                }
                catch (OperationCanceledException) { throw; }
                catch { }

                // With no response, every step is re-queued with attempt + 1 and the method
                // returns (0, 0) early, skipping the list cleanup at the end.
                if (batchResponse == null)
                {
                    foreach (var item in requestIdToContext.Values)
                    {
                        _retryQueue.Enqueue((item.Mapi, item.EstimatedBytes, item.EntryId, item.FolderId, item.FolderName, item.Index, item.Attempt + 1));
                    }
                    return (success, failed);
                }

                // A failure to read status codes leaves the map null. Each item then takes the
                // path that parses its individual response instead of being judged by status.
                Dictionary<string, HttpStatusCode>? statusCodes = null;
                try
                {
                    statusCodes = await ExecuteWithRetryAsync(() => batchResponse.GetResponsesStatusCodesAsync(),
                        "FetchBatchStatusCodes", token).ConfigureAwait(false);
                }
                catch { }

                foreach (var kvp in requestIdToContext)
                {
                    // Deconstructs the request id and its stored item context, so every branch
                    // below can re-queue the item with the same values.
                    var (requestId, (mapi, estimatedBytes, entryId, folderId, folderName, idx, attempt)) = kvp;

                    try
                    {
                        token.ThrowIfCancellationRequested();

                        int? httpStatus = null;
                        // A request id absent from the map leaves httpStatus null. That skips both
                        // status branches and falls through to reading the response body.
                        if (statusCodes != null && statusCodes.TryGetValue(requestId, out var raw))
                            httpStatus = (int)raw;

                        bool hasAttachments = requestIdToHasAttachments.TryGetValue(requestId, out var wasHasAtt) && wasHasAtt;

                        // Fast path: for example, status 201 with no attachments counts as a
                        // success without parsing the body, because no message id is needed.
                        if (httpStatus.HasValue && httpStatus >= 200 && httpStatus < 300 && !hasAttachments)
                        {
                            tracker?.MarkAsProcessed(entryId, "S");
                            success++;
                            // Progress is updated on the UI thread at background priority. For a
                            // folder "Inbox" and subject "Hi" the label reads "Inbox/Hi", and a
                            // null subject shows "No Subject".
                            await Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
                            {
                                viewModel.CurrentFolderName = folderDisplayName + "/" + (mapi.Subject ?? "No Subject");
                                viewModel.ProgressValue++;
                            }, Avalonia.Threading.DispatcherPriority.Background, token);
                            continue;
                        }

                        // Any non-2xx status re-queues the item instead of counting it as failed.
                        if (httpStatus.HasValue && (httpStatus < 200 || httpStatus >= 300))
                        {
                            if (httpStatus == 429 || httpStatus == 503 || httpStatus == 504)
                            {
                                // The fixed 2 s wait runs inside the loop for each throttled item,
                                // so three such items in one batch delay the method by 6 s in
                                // total.
                                await Task.Delay(2000, token);
                            }
                            _retryQueue.Enqueue((mapi, estimatedBytes, entryId, folderId, folderName, idx, attempt + 1));
                            continue;
                        }

                        // Reached for a 2xx status on a message with attachments, or when no
                        // status was available. The parsed Message supplies the id that attachment
                        // uploads need.
                        Message? messageResponse = null;
                        try
                        {
                            messageResponse = await ExecuteWithRetryAsync(() => batchResponse.GetResponseByIdAsync<Message>(requestId),
                                "FetchMessageByReqId", token).ConfigureAwait(false);
                        }
                        catch { }

                        // A missing or unparsable response is treated as transient, and the item
                        // is re-queued.
                        if (messageResponse == null)
                        {
                            _retryQueue.Enqueue((mapi, estimatedBytes, entryId, folderId, folderName, idx, attempt + 1));
                            continue;
                        }

                        if (hasAttachments)
                        {
                            // UploadMessageAttachmentsAsync logs a failing attachment and moves
                            // on, so the message below is still counted as a success.
                            await UploadMessageAttachmentsAsync(messageResponse.Id, mapi, folderDisplayName, entryId, idx, tracker, token);
                        }

                        tracker?.MarkAsProcessed(entryId, "S");
                        success++;

                        await Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
                        {
                            viewModel.CurrentFolderName = folderDisplayName + "/" + (mapi.Subject ?? "No Subject");
                            viewModel.ProgressValue++;
                        }, Avalonia.Threading.DispatcherPriority.Background, token);

                        messageResponse = null;
                    }
                    catch (ServiceException gex)
                    {
                        // Only 429, 503 and 504 are re-queued here. The wait uses the Retry-After
                        // header in seconds: "30" gives 30000 ms, while a missing, non-numeric or
                        // zero value keeps 2000 ms.
                        Log($"[##] Failed to process message '{mapi.Subject ?? "No Subject"}', Entry Id: {entryId}, Index: {idx} in folder '{folderDisplayName}': {gex.Message} : [{gex.ResponseStatusCode}]{gex.RawResponseBody}");
                        if (gex.ResponseStatusCode == 429 || gex.ResponseStatusCode == 503 || gex.ResponseStatusCode == 504)
                        {
                            int delayMs = 2000;
                            if (gex.ResponseHeaders != null && gex.ResponseHeaders.TryGetValues("Retry-After", out var ras)
                                 && int.TryParse(ras.FirstOrDefault(), out var secs) && secs > 0)
                            {
                                delayMs = secs * 1000;
                            }
                            await Task.Delay(delayMs, token);
                            _retryQueue.Enqueue((mapi, estimatedBytes, entryId, folderId, folderName, idx, attempt + 1));
                            continue;
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        // Cancellation stops the loop; the outer catch rethrows it to the caller.
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // The folder id is stored with the "F" mark, unlike the "S" marks, so the
                        // tracker keeps the item's destination folder.
                        failed++;
                        tracker?.MarkAsProcessed(entryId, "F", folderId);
                        var gex = ex as ServiceException;
                        Log($"[$] Failed to process message '{mapi.Subject ?? "No Subject"}', Entry Id: {entryId}, Folder Id: {folderId}, Index: {idx} in folder '{folderDisplayName}': {ex.Message} : [{gex?.ResponseStatusCode}]{gex?.RawResponseBody}");
                    }
                }

                // Releases this batch's per-request state once every item in the loop has been
                // handled.
                requestIdToContext.Clear();
                requestIdToHasAttachments.Clear();
                statusCodes?.Clear();
                batchRequestContentCollection = null;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Reached only by exceptions outside the per-item handlers, such as failures while
                // building steps. delayMs here only feeds the log line; no wait happens before the
                // re-queue.
                int delayMs = 2000;
                if (ex is ServiceException gex)
                {
                    if (gex.ResponseHeaders != null && gex.ResponseHeaders.TryGetValues("Retry-After", out var ras)
                         && int.TryParse(ras.FirstOrDefault(), out var secs) && secs > 0)
                    {
                        delayMs = secs * 1000;
                    }
                    Log($"Batch post error (prebuilt): {ex.Message}:[{gex.ResponseStatusCode}] (Retry-After:{delayMs / 1000}s) {gex.RawResponseBody}");
                }
                else
                {
                    Log("Batch post error (prebuilt): " + ex.Message);
                }

                // Re-queues every item of the prepared batch with attempt + 1, including any
                // already added as batch steps.
                foreach (var item in preparedBatch)
                {
                    _retryQueue.Enqueue((item.Mapi, item.EstimatedBytes, item.EntryId, item.FolderId, item.FolderName, item.Index, item.Attempt + 1));
                }
            }

            // Clear and TrimExcess empty the caller's own list object. Setting the parameter to
            // null affects only this method's local reference.
            preparedBatch.Clear();
            preparedBatch.TrimExcess();
            preparedBatch = null;

            return (success, failed);
        }

        /// <summary>
        /// Runs the same batch flow as MigrateBatch for a failed-message retry, but posts to
        /// history.UserEmail and updates no view-model progress. tracker is dereferenced without a
        /// null check, so it must be non-null. Each success also clears that entry's failure record
        /// and raises history.RetryFailedCount.
        /// </summary>
        private async Task<(int Success, int Failed)> MigrateFailedBatch(List<(MapiMessage Mapi, int EstimatedBytes, string EntryId, string FolderId, string FolderName, int Index, int Attempt)> preparedBatch,
            Models.HistoryInfo history, IncrementalHelper tracker, CancellationToken token)
        {
            int success = 0;
            int failed = 0;

            // A null or empty batch returns (0, 0) without touching the retry queue or the history
            // counters.
            if (preparedBatch == null || preparedBatch.Count == 0) return (success, failed);

            string folderDisplayName = preparedBatch[0].FolderName;

            try
            {
                BatchRequestContentCollection batchRequestContentCollection = new BatchRequestContentCollection(this._graphClient.RequestAdapter, GraphBatchMaxRequests);

                Dictionary<string, (MapiMessage Mapi, int EstimatedBytes, string EntryId, string FolderId, string FolderName, int Index, int Attempt)> requestIdToContext = new Dictionary<string, (MapiMessage Mapi, int EstimatedBytes, string EntryId, string FolderId, string FolderName, int Index, int Attempt)>(preparedBatch.Count);
                Dictionary<string, bool> requestIdToHasAttachments = new Dictionary<string, bool>(preparedBatch.Count);

                foreach (var item in preparedBatch)
                {
                    token.ThrowIfCancellationRequested();

                    var graphMessage = BuildGraphMessage(item.Mapi, item.FolderName);
                    // The mailbox comes from the history record, not the view model, so this retry
                    // can target the user the original run migrated.
                    var requestInfo = this._graphClient.Users[history.UserEmail].MailFolders[item.FolderId].Messages
                        .ToPostRequestInformation(graphMessage, null);
                    requestInfo.Headers.Add("Idempotency-Key", item.EntryId);

                    // The generated request id keys both maps below and later looks up this item's
                    // status and response.
                    string requestId = await batchRequestContentCollection.AddBatchRequestStepAsync(requestInfo);

                    requestIdToContext[requestId] = item;
                    requestIdToHasAttachments[requestId] = (item.Mapi.Attachments != null && item.Mapi.Attachments.Count > 0);
                }

                BatchResponseContentCollection? batchResponse = null;
                try
                {
                    batchResponse = await ExecuteWithRetryAsync(() => this._graphClient.Batch.PostAsync(batchRequestContentCollection, token),
                        "PostBatchRequest", token).ConfigureAwait(false);
                }
                catch (OperationCanceledException) { throw; }
                catch { }

                // A null batch response re-queues every step with attempt + 1 and leaves the
                // history counter unchanged.
                if (batchResponse == null)
                {
                    foreach (var item in requestIdToContext.Values)
                    {
                        _retryQueue.Enqueue((item.Mapi, item.EstimatedBytes, item.EntryId, item.FolderId, item.FolderName, item.Index, item.Attempt + 1));
                    }
                    return (success, failed);
                }

                Dictionary<string, HttpStatusCode>? statusCodes = null;
                try
                {
                    // A failure here is swallowed, so items fall through to reading each response
                    // body individually.
                    statusCodes = await ExecuteWithRetryAsync(() => batchResponse.GetResponsesStatusCodesAsync(),
                        "FetchBatchStatusCodes", token).ConfigureAwait(false);
                }
                catch { }

                foreach (var kvp in requestIdToContext)
                {
                    var (requestId, (mapi, estimatedBytes, entryId, folderId, folderName, idx, attempt)) = kvp;

                    try
                    {
                        token.ThrowIfCancellationRequested();

                        int? httpStatus = null;
                        if (statusCodes != null && statusCodes.TryGetValue(requestId, out var raw))
                            httpStatus = (int)raw;

                        bool hasAttachments = requestIdToHasAttachments.TryGetValue(requestId, out var wasHasAtt) && wasHasAtt;

                        // A 2xx status on a message without attachments is a success without
                        // parsing the response body.
                        if (httpStatus.HasValue && httpStatus >= 200 && httpStatus < 300 && !hasAttachments)
                        {
                            tracker.MarkAsProcessed(entryId, "S");
                            success++;
                            // The failure record is cleared only after the "S" mark, so the entry
                            // is first recorded as processed and then dropped from the failed
                            // list.
                            tracker.ClearFailedMessagesAfterSuccess(entryId);
                            await Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
                            {
                                // The counter is raised on the UI thread at background priority;
                                // the await finishes before the next item is handled.
                                history.RetryFailedCount++;
                            }, Avalonia.Threading.DispatcherPriority.Background, token);
                            continue;
                        }

                        if (httpStatus.HasValue && (httpStatus < 200 || httpStatus >= 300))
                        {
                            // Throttling statuses wait a fixed 2000 ms for each item before it is
                            // re-queued.
                            if (httpStatus == 429 || httpStatus == 503 || httpStatus == 504)
                            {
                                await Task.Delay(2000, token);
                            }
                            _retryQueue.Enqueue((mapi, estimatedBytes, entryId, folderId, folderName, idx, attempt + 1));
                            continue;
                        }

                        Message? messageResponse = null;
                        try
                        {
                            messageResponse = await ExecuteWithRetryAsync(() => batchResponse.GetResponseByIdAsync<Message>(requestId),
                                "FetchMessageByReqId", token).ConfigureAwait(false);
                        }
                        catch { }

                        // A response that can't be read as a Message is re-queued, because its new
                        // message id is required for attachment uploads.
                        if (messageResponse == null)
                        {
                            _retryQueue.Enqueue((mapi, estimatedBytes, entryId, folderId, folderName, idx, attempt + 1));
                            continue;
                        }

                        // An exception from an attachment upload is not caught here. It reaches
                        // the handlers below: throttling ServiceExceptions re-queue the item, and
                        // other errors mark it "F" without clearing the failure record.
                        if (hasAttachments)
                        {
                            // Each non-inline attachment with data is uploaded, as
                            // UploadMessageAttachmentsAsync does for a first migration.
                            foreach (var attachment in mapi.Attachments.Where(a => a.BinaryData != null && a.BinaryData.Length > 0 && !a.IsInline))
                                await UploadFailedAttachmentsAsync(messageResponse.Id, attachment, entryId, history, tracker, token);
                        }

                        // These steps run only after every attachment upload has returned without
                        // throwing.
                        tracker.MarkAsProcessed(entryId, "S");
                        success++;

                        await Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
                        {
                            history.RetryFailedCount++;
                        }, Avalonia.Threading.DispatcherPriority.Background, token);
                        tracker.ClearFailedMessagesAfterSuccess(entryId);

                        messageResponse = null;
                    }
                    catch (ServiceException gex)
                    {
                        Log($"[##] Failed to process message '{mapi.Subject ?? "No Subject"}', Entry Id: {entryId}, Index: {idx} in folder '{folderDisplayName}': {gex.Message} : [{gex.ResponseStatusCode}]{gex.RawResponseBody}");
                        // Retry-After in seconds overrides the 2000 ms default. For example, "5"
                        // gives 5000 ms before the item is re-queued.
                        if (gex.ResponseStatusCode == 429 || gex.ResponseStatusCode == 503 || gex.ResponseStatusCode == 504)
                        {
                            int delayMs = 2000;
                            if (gex.ResponseHeaders != null && gex.ResponseHeaders.TryGetValues("Retry-After", out var ras)
                                 && int.TryParse(ras.FirstOrDefault(), out var secs) && secs > 0)
                            {
                                delayMs = secs * 1000;
                            }
                            await Task.Delay(delayMs, token);
                            _retryQueue.Enqueue((mapi, estimatedBytes, entryId, folderId, folderName, idx, attempt + 1));
                            continue;
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // The item is counted as failed and marked "F" with its folder id, and its
                        // failure record is kept.
                        failed++;
                        tracker.MarkAsProcessed(entryId, "F", folderId);
                        var gex = ex as ServiceException;
                        Log($"[$] Failed to process message '{mapi.Subject ?? "No Subject"}', Entry Id: {entryId}, Folder Id: {folderId}, Index: {idx} in folder '{folderDisplayName}': {ex.Message} : [{gex?.ResponseStatusCode}]{gex?.RawResponseBody}");
                    }
                }

                requestIdToContext.Clear();
                requestIdToHasAttachments.Clear();
                statusCodes?.Clear();
                batchRequestContentCollection = null;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Failures outside the per-item handlers re-queue the entire prepared batch.
                // delayMs appears in the log but no wait is made.
                int delayMs = 2000;
                if (ex is ServiceException gex)
                {
                    if (gex.ResponseHeaders != null && gex.ResponseHeaders.TryGetValues("Retry-After", out var ras)
                         && int.TryParse(ras.FirstOrDefault(), out var secs) && secs > 0)
                    {
                        delayMs = secs * 1000;
                    }
                    Log($"Batch post error (prebuilt): {ex.Message}:[{gex.ResponseStatusCode}] (Retry-After:{delayMs / 1000}s) {gex.RawResponseBody}");
                }
                else
                {
                    Log("Batch post error (prebuilt): " + ex.Message);
                }

                foreach (var item in preparedBatch)
                {
                    _retryQueue.Enqueue((item.Mapi, item.EstimatedBytes, item.EntryId, item.FolderId, item.FolderName, item.Index, item.Attempt + 1));
                }
            }

            // Empties the caller's list, as MigrateBatch does.
            preparedBatch.Clear();
            preparedBatch.TrimExcess();
            preparedBatch = null;

            return (success, failed);
        }

        /// <summary>
        /// Uploads each non-null, non-empty, non-inline attachment of an already created message,
        /// one after another. An attachment larger than SimpleAttachmentMaxBytes goes through the
        /// chunked path to viewModel.TargetMailbox; one exactly at the limit takes the simple path.
        /// </summary>
        private async Task UploadMessageAttachmentsAsync(string messageId, MapiMessage mapi, string folderDisplayName, string entryId,
            int index, IncrementalHelper tracker, CancellationToken token)
        {
            // A message with no attachment collection, or an empty one, returns without any
            // request.
            if (mapi.Attachments == null || mapi.Attachments.Count == 0) return;

            foreach (var attachment in mapi.Attachments)
            {
                // Skipped attachments leave no log line and no tracker entry.
                if (attachment?.BinaryData == null || attachment.BinaryData.Length == 0 || attachment.IsInline) continue;

                try
                {
                    if (attachment.BinaryData.Length > SimpleAttachmentMaxBytes)
                    {
                        // Use chunked upload
                        await UploadLargeAttachmentAsync(viewModel.TargetMailbox, messageId, entryId, attachment, tracker, token)
                           .ConfigureAwait(false);
                    }
                    else
                    {
                        // Use simple upload for small attachments
                        await UploadSmallAsync(attachment, messageId, entryId, tracker, token).ConfigureAwait(false);
                    }
                }
                catch (ServiceException gex)
                {
                    // Upload errors are logged per attachment and the loop continues, so one bad
                    // attachment does not stop the rest or fail the message.
                    Log($"Failed to upload attachment '{attachment.DisplayName ?? attachment.LongFileName ?? "attachment"}' for message '{mapi.Subject ?? "No Subject"}', Entry Id: {entryId}, Index: {index} in folder '{folderDisplayName}': {gex.ResponseStatusCode} {gex.Message}");
                }
                catch (Exception ex)
                {
                    Log($"Failed to upload attachment '{attachment.DisplayName ?? attachment.LongFileName ?? "attachment"}' for message '{mapi.Subject ?? "No Subject"}', Entry Id: {entryId}, Index: {index} in folder '{folderDisplayName}': {ex.Message}");
                }
            }
        }

        /// Uploads attachments that previously failed (EntryId + AttachNum), re-reads attachments from MBOX/EML
        public async Task UploadFailedAttachmentsAsync(Models.HistoryInfo history, IncrementalHelper tracker, CancellationToken token)
        {
            // The flag is reset in finally, so a cancelled or failed retry does not leave the
            // history in a processing state.
            history.IsFailedAttachmentProcessing = true;

            // The try/finally wraps the whole run so the processing flag is reset on every exit
            // path, including exceptions.
            try
            {
                // ToList takes a snapshot, so clearing tracker entries inside the loop does not
                // change the sequence being iterated.
                var failedItems = tracker.EnumerateFailedAttachments().ToList();
                if (failedItems.Count == 0)
                {
                    // With nothing to retry, the method logs and returns without touching the
                    // history counters.
                    Log("No failed attachments found for retry.");
                    history.IsFailedAttachmentProcessing = false;
                    return;
                }

                int success = 0, failed = 0;

                foreach (var (entryId, entry) in failedItems)
                {
                    token.ThrowIfCancellationRequested();
                    // The stored entry is colon-separated: field 1 is the folder id and field 2 is
                    // the attachment number. For example, "a:b:2" gives folder "b" and attachment
                    // "2". Field 0 is not read.
                    var parts = entry.Split(':');
                    if (parts.Length < 3)
                    {
                        // Malformed entries are skipped without being counted as failed and stay
                        // in the tracker.
                        Log($"[SKIP] Invalid failed attachment entry: {entry}");
                        continue;
                    }

                    var folderId = parts[1];
                    var attNum = parts[2];

                    MapiMessage? message = null;
                    try
                    {
                        // An entry id with a colon is read as an MBOX path plus position, split at
                        // the last colon so a drive letter stays in the path; otherwise it must be
                        // the path of an EML file itself.
                        var segments = entryId.Split(":");
                        // For "C:\mail\in.mbox:1024" the segments are "C", "\mail\in.mbox" and
                        // "1024", so mboxPath is "C:\mail\in.mbox" and "1024" is passed to
                        // ExtractMessage.
                        var mboxPath = string.Join(":", segments[..^1]);

                        // Case 1: MBOX-style EntryId (file:offset)
                        if (segments.Length > 1 && !string.IsNullOrWhiteSpace(entryId) && File.Exists(mboxPath))
                        {
                            // The file is opened read-only, and both the stream and the reader are
                            // disposed when this block ends.
                            using var fs = new FileStream(mboxPath, FileMode.Open, FileAccess.Read);
                            using var reader = Aspose.Email.Storage.Mbox.MboxStorageReader.CreateReader(fs, new Aspose.Email.Storage.Mbox.MboxLoadOptions());
                            // The extracted mail message is converted to a MapiMessage so its
                            // attachments expose the PR_ATTACH_NUM property used for matching
                            // below.
                            message = MapiMessage.FromMailMessage(reader.ExtractMessage(segments[^1], new Aspose.Email.EmlLoadOptions()));
                        }
                        // Case 2: EML file
                        else if (!string.IsNullOrWhiteSpace(entryId) && File.Exists(entryId))
                        {
                            // Reached when the MBOX test fails, including when the entry id
                            // contains no colon; the whole entry id must then name an existing EML
                            // file.
                            message = MapiMessage.Load(entryId);
                        }
                        else
                        {
                            // When neither file exists, the entry is skipped silently: it is not
                            // counted as failed and stays in the tracker.
                            continue;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A read or parse failure counts as failed and leaves the tracker entry
                        // for a later retry.
                        failed++;
                        Log($"[ERROR] Failed to extract message for EntryId={entryId}: {ex.Message}");
                        continue;
                    }

                    // The attachment is matched by comparing its PR_ATTACH_NUM value, as a string,
                    // with the stored number. The first match wins.
                    var attachment = message.Attachments.FirstOrDefault(a => a.Properties[MapiPropertyTag.PR_ATTACH_NUM].ToString() == attNum);

                    if (attachment == null)
                    {
                        failed++;
                        Log($"[ERROR] Attachment #{attNum} not found in message {message.Subject}");
                        continue;
                    }

                    try
                    {
                        // Upload the attachment to Office 365
                        await UploadFailedAttachmentsAsync(folderId, attachment, entryId, history, tracker, token);

                        // After success
                        await Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() =>
                        {
                            // The success counter is raised on the UI thread before the tracker
                            // entry is cleared.
                            history.RetryAttachFailedCount++;
                        }, Avalonia.Threading.DispatcherPriority.Background, token);
                        // The tracker entry is cleared only after the upload returned without
                        // throwing; a failed upload leaves it for the next run and is added to the
                        // failed count.
                        tracker.ClearFailedAttachmentsAfterSuccess(entryId);
                        success++;
                        Log($"[RETRY-SUCCESS] Attachment {attachment.DisplayName ?? attNum} uploaded for EntryId={entryId}");
                    }
                    catch (OperationCanceledException)
                    {
                        // Cancellation is rethrown, so the loop stops and the finally block still
                        // resets the processing flag.
                        throw;
                    }
                    catch (Exception ex)
                    {
                        failed++;
                        // A failed upload is counted and logged, and its tracker entry is kept.
                        Log($"[RETRY-FAIL] Could not upload attachment {attNum} for EntryId={entryId}: {ex.Message}");
                    }
                }

                // success and failed count only entries handled in this run; skipped entries are
                // in neither total.
                Log($"[RETRY-ATTACHMENTS] Completed retry: success={success}, failed={failed}");
                history.IsFailedAttachmentProcessing = false;
            }
            finally
            {
                history.IsFailedAttachmentProcessing = false;
            }
        }
    }
}
