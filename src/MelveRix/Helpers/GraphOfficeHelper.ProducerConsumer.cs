/*
 * Moves converted mail messages into a target mailbox through a producer and a consumer that share
 * the channel ChannelGlobal. ProduceMessagesAsync turns each MailMessage into a MapiMessage,
 * applies the optional date filter and writes a tuple holding the size, id, folder, index and
 * retry count. Consumer reads those tuples and either groups them into batches bounded by count
 * and bytes for MigrateBatch, or posts them one at a time through Graph. Failed single posts go
 * back into _retryQueue with a higher retry count, and the producer rewrites them into the channel
 * until it completes the writer. The success, failed and skipped counters are shared by both
 * sides, and the consumer normally ends when the writer is completed.
 */
using Aspose.Email;
using Aspose.Email.BackupRestore;
using Aspose.Email.Mapi;
using Avalonia.Controls;
using Avalonia.Threading;
using MelveRix.Cmds;
using MelveRix.Models;
using Microsoft.Data.Sqlite;
using Microsoft.Graph;
using Microsoft.Graph.Models;
using Microsoft.Graph.Users.Item.MailFolders;
using Microsoft.Graph.Users.Item.MailFolders.Item.Messages;
using Microsoft.Graph.Users.Item.MailFolders.Item.Messages.Item.Attachments;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Http.HttpClientLibrary.Middleware;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using static MigrationUtils;


namespace MelveRix.Helpers
{
    public partial class GraphOfficeHelper : IDisposable
    {
        /// <summary>
        /// Feeds the channel with new messages and with retries from _retryQueue. Retries are
        /// checked before each new message, so consumer failures get back into the channel while
        /// reading is still going on.
        /// </summary>
        private async Task ProduceMessagesAsync(List<Aspose.Email.MailMessage> messages)
        {
            int fileIndex = 0; // default counter
            try
            {
                foreach (var message in messages)
                {
                    token.ThrowIfCancellationRequested();
                    // Queued retries go ahead of the next new message. An item that has reached
                    // six attempts is counted as failed and dropped instead of being rewritten.
                    while (_retryQueue.TryDequeue(out var failedItem))
                    {
                        if (failedItem.RetryCount >= 6)
                        {
                            Interlocked.Increment(ref failed);
                            Log($"[RETRY-LIMIT] Dropping message after {failedItem.RetryCount} attempts: Entry Id: {failedItem.Id}, Folder Id: {failedItem.folderId}, Index: {failedItem.index} in folder '{failedItem.folderName}'");
                            continue;
                        }
                        await ChannelGlobal.Writer.WriteAsync(failedItem, token);
                    }
                    // In demo mode, production stops once the shared success count reaches
                    // GraphBatchMaxRequests. The consumer applies the same check.
                    if (App.IsDemo && Volatile.Read(ref success) >= GraphBatchMaxRequests) break;
                    
                    var mapiMessage = MapiMessage.FromMailMessage(message);
                    // Messages delivered outside the inclusive StartDate to EndDate range are
                    // counted as skipped and never reach the channel.
                    if (viewModel.IsDateFilterChecked == true)
                    {
                        if (mapiMessage.DeliveryTime < viewModel.StartDate ||
                            mapiMessage.DeliveryTime > viewModel.EndDate)
                        {
                            Interlocked.Increment(ref skipped);
                            continue;
                        }
                    }

                    // The UI update is awaited, so each message waits for the dispatcher before it
                    // is written.
                    await Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        viewModel.CurrentFolderName = folderName + "/" + mapiMessage.Subject;
                    }, DispatcherPriority.Background, token);

                    // The id is taken before the increment and the index after it. The first
                    // message written therefore gets id "0" and index 1, and both restart from
                    // zero on each call. Single posts send this id as their Idempotency-Key.
                    var uniqueId = $"{fileIndex}";
                    int size = EstimateMessageRequestSize(mapiMessage);
                    fileIndex++;
                    // New messages enter the channel with a retry count of 0.
                    await ChannelGlobal.Writer.WriteAsync((mapiMessage, size, uniqueId, targetFolderId, folderName, fileIndex, 0), token);
                }

                // Drain messages re-queued by the consumer before the channel is closed.
                for (int attempt = 0; attempt < 2; )
                {
                    // The drain ends only after two passes in a row find the queue empty, with a
                    // 150 ms pause after each. Any pass that finds items resets the count, so a
                    // failure the consumer re-queues during that window is still rewritten.
                    bool foundFailed = false;
                    while (_retryQueue.TryDequeue(out var failedItem))
                    {
                        foundFailed = true;
                        if (failedItem.RetryCount >= 6)
                        {
                            Interlocked.Increment(ref failed);
                            Log($"[RETRY-LIMIT] Dropping message after {failedItem.RetryCount} attempts: Entry Id: {failedItem.Id}, Folder Id: {failedItem.folderId}, Index: {failedItem.index} in folder '{failedItem.folderName}'");
                            continue;
                        }
                        await ChannelGlobal.Writer.WriteAsync(failedItem, token);
                    }
                    if (foundFailed)
                    {
                        attempt = 0;
                        continue;
                    }
                    attempt++;
                    await Task.Delay(150, token); // allow consumer to finish last batch before second drain
                }
            }
            finally
            {
                // Completing the writer in finally, even when the loop throws, lets the consumer's
                // read loop end once the channel is empty.
                ChannelGlobal.Writer.TryComplete();
            }
        }
        /// <summary>
        /// Reads the channel until the writer completes, collecting items into batchList and
        /// sending them through the local FlushBatchAsync. The batch and its counters are locals,
        /// so only this method touches them.
        /// </summary>
        private async Task Consumer()
        {
            var batchList = new List<(MapiMessage eml, int size, string Id, string folderId, string folderName, int index, int RetryCount)>();
            int currentRequests = 0;
            int currentBytes = 0;
            while (await ChannelGlobal.Reader.WaitToReadAsync(token))
            {
                while (ChannelGlobal.Reader.TryRead(out var item))
                {
                    token.ThrowIfCancellationRequested();

                    // At the demo limit, whatever is already batched is sent and reading stops.
                    // Items still in the channel stay unsent.
                    if (App.IsDemo && Volatile.Read(ref success) >= GraphBatchMaxRequests)
                    {
                        await FlushBatchAsync();
                        return;
                    }
                    int itemSize = item.size;
                    // Route oversized or repeatedly failed messages to a single post
                    if (itemSize > maxSingleBytes || item.RetryCount >= 3)
                    {
                        try
                        {
                            var graphMessage = BuildGraphMessage(item.eml, item.folderName);
                            // The item id is sent as the Idempotency-Key header of the create
                            // request, and ExecuteWithRetryAsync is passed 6 for this call.
                            var createdGraph = await ExecuteWithRetryAsync(() => _graphClient.Users[viewModel.TargetMailbox].MailFolders[item.folderId].Messages
                                .PostAsync(graphMessage, cfg => { cfg.Headers.Add("Idempotency-Key", item.Id); }, cancellationToken: token),
                                "PostMessageSingle", token, 6);
                            // Attachments are uploaded only after the message exists, using its
                            // new Graph id. A null result is treated like a failure and re-queued
                            // with its retry count raised by one.
                            if (createdGraph != null)
                            {
                                await UploadMessageAttachmentsAsync(createdGraph.Id!, item.eml, item.folderName, item.Id, item.index, tracker, token);
                                tracker.MarkAsProcessed(item.Id, "S");
                                ++success;
                                // UPDATE PROGRESS SUCCESS
                                await Dispatcher.UIThread.InvokeAsync(() => { history.RetryFailedCount++; }, DispatcherPriority.Background, token);

                                // Once the tracker records the success, its failed entries for
                                // this id are cleared.
                                tracker.ClearFailedMessagesAfterSuccess(item.Id);
                            }
                            else
                                _retryQueue.Enqueue((item.eml, item.size, item.Id, item.folderId, item.folderName, item.index, item.RetryCount + 1));
                        }
                        catch (OperationCanceledException) { throw; }
                        catch (Exception ex)
                        {
                            // transient failure → retry later
                            _retryQueue.Enqueue((item.eml, item.size, item.Id, item.folderId, item.folderName, item.index, item.RetryCount + 1));

                            Log($"[ERROR] Single message post failed for '{item.eml.Subject ?? "No Subject"}': {ex.Message}");
                        }
                    }
                    else
                    {
                        // A full batch is flushed before the new item is added. For example, with
                        // maxBatchBytes 1000, items of 400, 400 and 300 bytes flush after the
                        // second, since 800 + 300 exceeds 1000, and the third item starts a new
                        // batch.
                        if (currentRequests >= maxRequests || currentBytes + itemSize > maxBatchBytes)
                        {
                            await FlushBatchAsync();
                        }

                        batchList.Add(item);
                        currentRequests++;
                        currentBytes += itemSize;
                    }
                }
            }
            // FLUSH FINAL REMAINING BATCH
            await FlushBatchAsync();
            // Retries queued after the producer completed the writer can no longer be sent; they
            // are marked failed with their folder id so the failed-message path retries them.
            while (_retryQueue.TryDequeue(out var late))
            {
                Interlocked.Increment(ref failed);
                tracker.MarkAsProcessed(late.Id, "F", late.folderId);
                Log($"[RETRY-LATE] Marked failed after the channel closed: Entry Id: {late.Id}, Folder Id: {late.folderId}, Index: {late.index} in folder '{late.folderName}'");
            }

            // Sends batchList through MigrateBatch and adds the returned success and failure
            // counts to the shared counters. An empty batch returns at once and does not wait for
            // batchDelay.
            async Task FlushBatchAsync()
            {
                if (batchList.Count == 0) return;

                try
                {
                    var (batchSuccess, batchFailed) = await MigrateBatch(batchList, null, token);
                    Interlocked.Add(ref success, batchSuccess);
                    Interlocked.Add(ref failed, batchFailed);
                }
                finally
                {
                    // The reset runs in finally, so an exception from MigrateBatch still leaves an
                    // empty batch with zeroed counters. Because batchList is a captured local, the
                    // new list is the one the read loop adds to next.
                    batchList.Clear();
                    batchList.TrimExcess();
                    batchList = new List<(MapiMessage eml, int size, string Id, string folderId, string folderName, int index, int RetryCount)>();
                    currentRequests = 0;
                    currentBytes = 0;
                }

                // The pause is skipped when MigrateBatch throws, because the exception leaves the
                // method before this line.
                if (batchDelay > 0)
                    await Task.Delay(batchDelay, token);
            }
        }
    }
}
