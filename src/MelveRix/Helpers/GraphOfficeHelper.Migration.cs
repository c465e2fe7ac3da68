/*
 * Moves messages into a target mailbox through Microsoft Graph using a producer task and a
 * consumer task joined by the shared ChannelGlobal channel. The producer reads messages, skips
 * those already migrated or outside the date range, estimates each request size and writes tuples
 * whose attempt count starts at zero. It also drains the shared _retryQueue back into the channel
 * and completes the writer when it is done. The consumer groups items into batches bounded by
 * request count and byte total and hands them to MigrateBatch. Items that are too large, or have
 * reached three attempts, are posted one at a time and requeued with a higher attempt when they
 * fail.
 */
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Mapi;
using Avalonia.Threading;
using Azure.Identity;
using Azure.Core;
using MelveRix;
using MelveRix.Services;
using TreeksLicensingLibrary2.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Graph;
using Microsoft.Graph.Models;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.Metrics;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using System.Net.Mime;
using MelveRix.Assets;
using MelveRix.Models;
using Microsoft.Graph.Models.ODataErrors;

namespace MelveRix.Helpers;

public partial class GraphOfficeHelper : IDisposable
{
    /// <summary>
    /// Migrates the messages of one node into targetFolderId and returns once both tasks have
    /// finished; cancellation through token ends either task, and an exception from either surfaces
    /// from the awaited Task.WhenAll.
    /// </summary>
    public async Task MigrateNodeMessagesAsync(MigrationNode node, string targetFolderId, MigrationTracker tracker, CancellationToken token)
    {
        // Both tasks use these counters, so they are changed with Interlocked and read with
        // Volatile.Read; skipped is only counted in this method.
        int success = 0, failed = 0, alreadyMigrated = 0, skipped = 0;
        int batchDelay = 150;
        // Messages whose estimated request exceeds 4483 KiB, that is 4,590,592 bytes, bypass
        // batching and are posted singly.
        int maxSingleBytes = 4483 * 1024;
        int maxRequests = GraphBatchMaxRequests;
        int maxBatchBytes = GraphBatchMaxBytes;

        var producerTask = Task.Run(async () =>
        {
            try
            {
                int index = 0;
                // GetMessagesAsync yields each message with its entry id; retries are drained
                // before each new message, so failed items re-enter the channel while reading is
                // still going on.
                await foreach (var (mapi, entryId) in GetMessagesAsync(node))
                {
                    token.ThrowIfCancellationRequested();
                    while (_retryQueue.TryDequeue(out var item))
                    {
                        // Items that have reached six attempts are counted as failed and dropped;
                        // on this path they are only logged, while the drain after reading also
                        // marks them F in the tracker.
                        if (item.attempt >= 6)
                        {
                            Interlocked.Increment(ref failed);
                            Log($"[RETRY-LIMIT] Dropping message after {item.attempt} attempts: " +
                                $"Entry Id: {item.entryId}, Folder Id: {item.folderEntryId}, Index: {item.index} in folder '{item.folderName}'");
                            continue;
                        }
                        await ChannelGlobal.Writer.WriteAsync(item, token);
                    }
                    // The UI update is awaited at background priority, so each message waits for
                    // the dispatcher before it is filtered and queued.
                    await Dispatcher.UIThread.InvokeAsync(() =>
                  {
                      viewModel.CurrentFolderName = node.Name + "/" + mapi.Subject;
                  }, DispatcherPriority.Background, token);
                    // In demo mode reading stops once either the success count or the
                    // already-migrated count reaches GraphBatchMaxRequests; because the consumer
                    // updates success, a few more messages may already be in the channel when this
                    // triggers.
                    if (App.IsDemo && ((Volatile.Read(ref success) >= GraphBatchMaxRequests || Volatile.Read(ref alreadyMigrated) >= GraphBatchMaxRequests)))
                    {
                        break;
                    }

                    // With incremental mode on, messages the tracker already holds are marked K
                    // and counted as already migrated rather than sent.
                    if (viewModel.IsIncrementalChecked && tracker.HasMigrated(entryId))
                    {
                        Interlocked.Increment(ref alreadyMigrated);
                        tracker.MarkAsProcessed(entryId, "K");
                        continue;
                    }
                    if (viewModel.IsDateFilterChecked)
                    {
                        var emailDate = mapi.DeliveryTime;
                        // Both bounds are inclusive: a message delivered exactly at StartDate or
                        // EndDate passes the filter.
                        if (emailDate < viewModel.StartDate || emailDate > viewModel.EndDate)
                        {
                            Interlocked.Increment(ref skipped);
                            continue;
                        }
                    }
                    var requestSize = EstimateMessageRequestSize(mapi);
                    // index grows only for messages that are actually queued, so it counts queued
                    // messages from 1 within this node, not positions in the source folder.
                    index++;
                    // Each tuple starts at attempt 0; the attempt is raised by one each time the
                    // item is requeued.
                    await ChannelGlobal.Writer.WriteAsync((mapi, requestSize, entryId, targetFolderId, node.Name, index, 0), token);
                }

                // After reading, the retry queue is polled until two passes in a row, 150 ms
                // apart, find it empty; any pass that finds items resets the counter, so the
                // producer keeps waiting while the consumer is still requeueing failures.
                int retryPass = 0;
                while (retryPass < 2)
                {
                    bool retry = false;
                    while (_retryQueue.TryDequeue(out var item))
                    {
                        retry = true;
                        if (item.attempt >= 6)
                        {
                            Interlocked.Increment(ref failed);
                            tracker.MarkAsProcessed(item.entryId, "F");
                            Log($"[RETRY-LIMIT] Dropping message after {item.attempt} attempts: " +
                                $"Entry Id: {item.entryId}, Folder Id: {item.folderEntryId}, Index: {item.index} in folder '{item.folderName}'");
                            continue;
                        }
                        await ChannelGlobal.Writer.WriteAsync(item, token);
                    }
                    if (retry)
                    {
                        retryPass = 0;
                        continue;
                    }
                    retryPass++;
                    await Task.Delay(150, token);
                }
            }
            finally
            {
                // Completing the writer in finally lets the consumer's WaitToReadAsync return
                // false and end its loop even if the producer throws or is cancelled.
                ChannelGlobal.Writer.TryComplete();
            }
        }, token);

        var consumerTask = Task.Run(async () =>
        {
            try
            {
                // The list holds the same tuple shape as the channel, so items can be batched and
                // requeued unchanged.
                var batchList = new List<(MapiMessage mapi, int RequestSize, string entryId, string folderEntryId, string folderName, int index, int attempt)>();
                int currentRequests = 0, currentBytes = 0;

                // Sends the pending batch through MigrateBatch and adds its success and failure
                // counts; the finally block resets the list and counters even when MigrateBatch
                // throws, so a failed batch is not sent again with the next one.
                async Task FlushBatchAsync()
                {
                    if (batchList.Count == 0) return;

                    try
                    {
                        var (batchSuccess, batchFailed) = await MigrateBatch(batchList, tracker, token);
                        Interlocked.Add(ref success, batchSuccess);
                        Interlocked.Add(ref failed, batchFailed);
                    }
                    finally
                    {
                        batchList.Clear();
                        batchList.TrimExcess();
                        batchList = new List<(MapiMessage, int, string, string, string, int, int)>();
                        currentRequests = 0;
                        currentBytes = 0;
                    }
                    // The pause follows only a batch that was sent, since an empty list returns at
                    // the top.
                    if (batchDelay > 0)
                        await Task.Delay(batchDelay, token);
                }

                // WaitToReadAsync returns false only after the writer completes and the channel is
                // empty, and TryRead then drains every item available at that moment.
                while (await ChannelGlobal.Reader.WaitToReadAsync(token))
                {
                    while (ChannelGlobal.Reader.TryRead(out var item))
                    {
                        token.ThrowIfCancellationRequested();
                        // In demo mode, once success reaches the limit, any pending batch is
                        // flushed and each remaining item is read and discarded without being
                        // sent, so the channel still drains and the producer's writes can
                        // complete.
                        if (App.IsDemo && Volatile.Read(ref success) >= GraphBatchMaxRequests)
                        {
                            await FlushBatchAsync();
                            continue;
                        }
                        var requestBytes = item.RequestSize;
                        // heavyThreshold is 3 MiB, 3,145,728 bytes.
                        const int heavyThreshold = 3 * 1024 * 1024;

                        // For example, an item estimated at 5,000,000 bytes is above 4,590,592 and
                        // comes here on its first attempt, while a 100 KB item reaches this path
                        // only after being requeued three times.
                        if (requestBytes > maxSingleBytes || item.attempt >= 3)
                        {
                            try
                            {
                                var msg = BuildGraphMessage(item.mapi, item.folderName);
                                // The entry id is sent as the Idempotency-Key header, so repeated
                                // posts of the same message carry the same key.
                                var createdMessage = await ExecuteWithRetryAsync(async () =>
                                await _graphClient.Users[viewModel.TargetMailbox].MailFolders[item.folderEntryId].Messages.PostAsync(
                                    msg,
                                    cfg => cfg.Headers.Add("Idempotency-Key", item.entryId),
                                    cancellationToken: token),
                                "PostMessageSingle", token
                                );
                                // A null result from the post is treated like a failure, and the
                                // item is requeued with its attempt plus one.
                                if (createdMessage != null)
                                {
                                    // Attachments are uploaded only after the message exists,
                                    // using the created message's Id; success is counted only
                                    // after that upload returns.
                                    await UploadMessageAttachmentsAsync(createdMessage.Id, item.mapi, item.folderName, item.entryId, item.index, null, token);
                                    Interlocked.Add(ref success, 1);
                                    await Dispatcher.UIThread.InvokeAsync(() =>
                                    {
                                        viewModel.CurrentFolderName = item.folderName + "/" + (item.mapi.Subject ?? "No Subject");
                                        viewModel.ProgressValue++;
                                    }, DispatcherPriority.Background, token); // Progress update for single messages (no batching)
                                }
                                else
                                {
                                    _retryQueue.Enqueue((item.mapi, item.RequestSize, item.entryId, item.folderEntryId, item.folderName, item.index, item.attempt + 1));
                                }
                            }
                            catch (OperationCanceledException)
                            {
                                // Cancellation is rethrown rather than requeued, so the task stops
                                // instead of retrying.
                                throw;
                            }
                            catch (Exception ex)
                            {
                                // Any other error requeues the item with a higher attempt; the
                                // producer later writes it back to the channel or drops it at six
                                // attempts.
                                _retryQueue.Enqueue((item.mapi, item.RequestSize, item.entryId, item.folderEntryId, item.folderName, item.index, item.attempt + 1));
                                Log($"[ERROR] Single message post failed for '{item.mapi.Subject ?? "No Subject"}': {ex.Message}");
                            }
                            continue;
                        }

                        // Close any pending batch before switching to heavy processing
                        if (requestBytes > heavyThreshold && batchList.Count > 0)
                        {
                            // Flushing here means an item over 3 MiB starts a fresh batch instead
                            // of joining one that already holds items.
                            await FlushBatchAsync();
                        }

                        // The batch is flushed before adding when it is full by count or when the
                        // new item would push the byte total over the limit; if the limit were
                        // 4,000,000 bytes, 3,000,000 pending plus a 1,500,000-byte item would
                        // trigger a flush, and the item would start the next batch.
                        if (currentRequests >= maxRequests || currentBytes + requestBytes > maxBatchBytes)
                        {
                            await FlushBatchAsync();
                        }
                        // An item larger than maxBatchBytes but no larger than maxSingleBytes is
                        // still added, alone, to an empty batch, because the size check only runs
                        // before adding.
                        batchList.Add(item);
                        currentRequests++;
                        currentBytes += requestBytes;
                    }
                }
                // Sends the last partial batch after the channel has closed.
                await FlushBatchAsync();
                // Retries queued after the writer completed can no longer be sent; they are marked
                // failed with their folder id so the failed-message path retries them.
                while (_retryQueue.TryDequeue(out var late))
                {
                    Interlocked.Increment(ref failed);
                    tracker.MarkAsProcessed(late.entryId, "F", late.folderEntryId);
                    Log($"[RETRY-LATE] Marked failed after the channel closed: Entry Id: {late.entryId}, Folder Id: {late.folderEntryId}, Index: {late.index} in folder '{late.folderName}'");
                }
            }
            catch (Exception ex)
            {
                // The consumer logs and rethrows, so the failure reaches Task.WhenAll.
                Log($"[FATAL] Consumer failure: {ex.Message}");
                throw;
            }
        }, token);

        await Task.WhenAll(producerTask, consumerTask);
    }

    /// <summary>
    /// Migrates a list of parsed mail messages into the folder matching folderName, using the same
    /// producer, consumer and retry scheme over the shared channel and retry queue.
    /// </summary>
    private async Task MigrateMessagesAsync(List<Aspose.Email.MailMessage> messages, string folderName, CancellationToken token)
    {
        await Dispatcher.UIThread.InvokeAsync(() =>
        {
            viewModel.CurrentFolderName = " Creating folder: " + folderName;
        });
        await Dispatcher.UIThread.InvokeAsync(() =>
        {
            viewModel.ProgressValue = 0;
            // In demo mode the progress maximum is capped at GraphBatchMaxRequests, matching the
            // success count at which the consumer stops.
            viewModel.ProgressMaximum = (App.IsDemo && messages.Count >= GraphBatchMaxRequests) ? GraphBatchMaxRequests : messages.Count;
        });
        var filenameIndex = 0;
        int success = 0, failed = 0;
        var batchDelay = 150;
        // Here the single-post threshold is 4650 KiB, that is 4,761,600 bytes.
        int maxSingleBytes = 4650 * 1024;
        int maxRequests = GraphBatchMaxRequests;
        int maxBatchBytes = GraphBatchMaxBytes;

        // The entry must equal folderName exactly, and the id is the text after its last '|', or
        // the whole entry when it has no '|'.
        var targetFolderId = folders.FirstOrDefault(f => string.Equals(f, folderName))
                                .Split('|').Last();

        var producerTask = Task.Run(async () =>
        {
            try
            {
                var skipped = 0;
                foreach (var item in messages)
                {
                    token.ThrowIfCancellationRequested();
                    // Each MailMessage is converted to a MapiMessage, and its MessageId serves as
                    // the entry id for tracking and as the Idempotency-Key.
                    var mapiMessage = MapiMessage.FromMailMessage(item);
                    var entryId = item.MessageId;

                    if (viewModel.IsIncrementalChecked && tracker.HasMigrated(entryId))
                    {
                        Interlocked.Increment(ref alreadyMigrated);
                        tracker.MarkAsProcessed(entryId, "K");
                        continue;
                    }
                    if (viewModel.IsDateFilterChecked)
                    {
                        var emailDate = mapiMessage.DeliveryTime;
                        if (emailDate < viewModel.StartDate || emailDate > viewModel.EndDate)
                        {
                            Interlocked.Increment(ref skipped);
                            continue;
                        }
                    }

                    var requestSize = EstimateMessageRequestSize(mapiMessage);
                    filenameIndex++;
                    await ChannelGlobal.Writer.WriteAsync((mapiMessage, requestSize, entryId, targetFolderId, folderName, filenameIndex, 0), token);
                }

                // Retries queued while reading are written back once without the six-attempt
                // check, which the passes below apply.
                while (_retryQueue.TryDequeue(out var item))
                {
                    await ChannelGlobal.Writer.WriteAsync(item, token);
                }

                // This loop runs at most two passes and stops at the first empty one, so items
                // requeued after that are left to the consumer's late drain.
                for (int retryPass = 0; retryPass < 2; retryPass++)
                {
                    bool retry = false;
                    while (_retryQueue.TryDequeue(out var item))
                    {
                        retry = true;
                        if (item.attempt >= 6)
                        {
                            Interlocked.Increment(ref failed);
                            tracker.MarkAsProcessed(item.entryId, "F");
                            Log($"[RETRY-LIMIT] Dropping message after {item.attempt} attempts: Entry Id: {item.entryId}, Folder Id: {item.folderEntryId}, Index: {item.index} in folder '{item.folderName}'");
                            continue;
                        }
                        await ChannelGlobal.Writer.WriteAsync(item, token);
                    }
                    if (!retry)
                        break;
                    await Task.Delay(150, token);
                }
            }
            finally
            {
                // The writer is completed in finally, after the retry passes, so that the consumer
                // can finish even if the producer throws or is cancelled.
                ChannelGlobal.Writer.TryComplete();
            }
        }, token);

        var consumerTask = Task.Run(async () =>
        {
            var batchList = new List<(MapiMessage mapi, int RequestSize, string entryId, string folderEntryId, string folderName, int index, int attempt)>();
            int currentRequests = 0, currentBytes = 0;

            async Task FlushBatchAsync()
            {
                if (batchList.Count == 0) return;
                try
                {
                    var (batchSuccess, batchFailed) = await MigrateBatch(batchList, tracker, token);
                    Interlocked.Add(ref success, batchSuccess);
                    Interlocked.Add(ref failed, batchFailed);
                }
                finally
                {
                    batchList.Clear();
                    batchList.TrimExcess();
                    batchList = new List<(MapiMessage, int, string, string, string, int, int)>();
                    currentRequests = 0; currentBytes = 0;
                }
                if (batchDelay > 0)
                    await Task.Delay(batchDelay, token);
            }

            while (await ChannelGlobal.Reader.WaitToReadAsync(token))
            {
                while (ChannelGlobal.Reader.TryRead(out var item))
                {
                    token.ThrowIfCancellationRequested();
                    // In demo mode the consumer flushes and then returns as soon as success
                    // reaches the limit, so the rest of the channel is not read here.
                    if (App.IsDemo && Volatile.Read(ref success) >= GraphBatchMaxRequests)
                    {
                        await FlushBatchAsync();
                        return;
                    }

                    var requestBytes = item.RequestSize;

                    if (requestBytes > maxSingleBytes || item.attempt >= 3)
                    {
                        try
                        {
                            var msg = BuildGraphMessage(item.mapi, item.folderName);
                            var createdMessage = await ExecuteWithRetryAsync(async () =>
                            {
                                // Single posts here go to targetFolderId, which was captured for
                                // the whole call; batched items carry the same id in
                                // folderEntryId, since the producer writes it there.
                                return await _graphClient.Users[viewModel.TargetMailbox].MailFolders[targetFolderId].Messages.PostAsync(
                                    msg,
                                    cfg => cfg.Headers.Add("Idempotency-Key", item.entryId),
                                    cancellationToken: token);
                            }, "PostMessageSingle", token);

                            if (createdMessage != null)
                            {
                                await UploadMessageAttachmentsAsync(createdMessage.Id, item.mapi, item.folderName, item.entryId, item.index, null, token);
                                success++;
                                await Dispatcher.UIThread.InvokeAsync(() =>
                                {
                                    viewModel.CurrentFolderName = folderName + "/" + item.mapi.Subject;
                                    viewModel.ProgressValue++;
                                }, DispatcherPriority.Background, token);
                            }
                            else
                            {
                                _retryQueue.Enqueue((item.mapi, item.RequestSize, item.entryId, item.folderEntryId, item.folderName, item.index, item.attempt + 1));
                            }
                        }
                        catch (OperationCanceledException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            _retryQueue.Enqueue((item.mapi, item.RequestSize, item.entryId, item.folderEntryId, item.folderName, item.index, item.attempt + 1));
                            Log($"[ERROR] Single message post failed for '{item.mapi.Subject ?? "No Subject"}': {ex.Message}");
                        }
                        continue;
                    }

                    // The same count and byte rule as the node path decides when a batch is
                    // flushed before adding.
                    if (currentRequests >= maxRequests || currentBytes + requestBytes > maxBatchBytes)
                    {
                        await FlushBatchAsync();
                    }
                    batchList.Add(item);
                    currentRequests++;
                    currentBytes += requestBytes;
                }
            }
            // This sends whatever is left once the channel has completed, then marks failed the
            // retries queued too late to be sent, as the node path does.
            await FlushBatchAsync();
            while (_retryQueue.TryDequeue(out var late))
            {
                Interlocked.Increment(ref failed);
                tracker.MarkAsProcessed(late.entryId, "F", late.folderEntryId);
                Log($"[RETRY-LATE] Marked failed after the channel closed: Entry Id: {late.entryId}, Folder Id: {late.folderEntryId}, Index: {late.index} in folder '{late.folderName}'");
            }
        }, token);

        await Task.WhenAll(producerTask, consumerTask);
    }
}
