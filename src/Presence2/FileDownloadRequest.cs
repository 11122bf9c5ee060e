/*
 * Downloads one file over HTTP and passes the bytes to FileDownloadStore, reporting progress and
 * outcome only through the shared FileDownloader. ExecuteRequest starts an asynchronous request
 * and returns null at once. OnResponseReceived runs on completion: it maps status codes and
 * exceptions to DownloadState values, reads the body into a growable buffer and calls OnResult to
 * save it. A 10-second wait registered on the same request aborts it through WebRequestCallback if
 * no response has arrived. _client, _ReadBuff and _CurrentSize are shared between these callbacks,
 * so ExecuteRequest must set _client before any of them run.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.Log;

namespace Presence2
{
	internal class FileDownloadRequest : ApiRequestBase<ThumbnailRequest, BaseJsonEntry>
	{
		#region "Fields"

		private long _ChannelMid = -1;
		private long _MessageId = -1;
		private bool _IsOverride;

		/// <summary>
		/// Holds the body as it is read. It is sized from the downloader's TotalSize and replaced,
		/// sometimes doubled, during reading, so its length can exceed the byte count in
		/// _CurrentSize.
		/// </summary>
		private byte[] _ReadBuff = null;

		private string _FileName = string.Empty;
		private string _DownloadUrl = string.Empty;
		private string _Url = string.Empty;

		private HttpWebRequest _client;
		private IAsyncResult _result;
		private FileDownloader _downloader;

		/// <summary>
		/// Number of bytes stored at the start of _ReadBuff; OnResult saves exactly this many.
		/// </summary>
		private int _CurrentSize;

		#endregion // Fields

		#region "Constructor"

		public FileDownloadRequest(long channelMid, long msgId, string downUrl, string name, string url, bool isoverride, FileDownloader downloader, string toMid, byte[] key)
		{
			this.Mode = RequestKind.Download;

			// The last path segment of downUrl becomes the thumbnail request's file name, e.g.
			// "a/b/xyz" gives "xyz".
			var entry = downUrl.Split('/');
			var fn = entry[entry.Length - 1];

			// When downUrl matches the resource pattern, the request also carries toMid and key;
			// otherwise those two arguments are ignored.
			var matches = System.Text.RegularExpressions.Regex.Match(downUrl, StringResources.ReadPrefixedString(33628));
			if (matches.Success)
			{
				this.Request = new ThumbnailRequest(fn, toMid, key, isoverride, ThumbnailSize.SIZE_160x160);
			}
			else
			{
				this.Request = new ThumbnailRequest(fn, isoverride, ThumbnailSize.SIZE_160x160);
			}
			_ChannelMid = channelMid;
			_MessageId = msgId;
			_FileName = name;
			_DownloadUrl = downUrl;
			_Url = url;
			_IsOverride = isoverride;
			_downloader = downloader;
			// This is only an initial buffer; OnResponseReceived reallocates it once the response
			// length is known.
			_ReadBuff = new byte[downloader.TotalSize];
		}

		#endregion // Constructor

		#region "Method"

		/// <summary>
		/// Returns the ASCII bytes of email placed between two resource strings, forced to exactly
		/// 32 characters: longer text is cut, and shorter text is padded with null characters by
		/// the StringBuilder.Length setter.
		/// </summary>
		private byte[] GetPubKey(string email)
		{
			string key = string.Empty;
			StringBuilder sb = new StringBuilder(StringResources.ReadPrefixedString(25411))
				.Append(email)
				.Append(StringResources.ReadPrefixedString(25432));
			sb.Length = 32;
			key = sb.ToString();
			return Encoding.ASCII.GetBytes(key);
		}

		/// <summary>
		/// Get File Stream and Save
		/// </summary>
		protected void OnResponseReceived(object ar)
		{
			var total = _downloader.TotalSize;
			_CurrentSize = 0;
			string responseContent;
			try
			{
				// EndGetResponse may throw WebException for an error status; that path goes to the
				// WebException catch below, which repeats the same state mapping.
				using (var response = (HttpWebResponse)_client.EndGetResponse((IAsyncResult)ar))
				{
					if (response == null)
					{
						AppLog.Info(StringResources.ReadPrefixedString(32165), _FileName);
						_downloader.State = DownloadState.NeedRetry;
						_client.Abort();
						return;
					}

					// A 204 with override set is treated as retryable; without override it is
					// final and progress is reported as 0.
					if (response.StatusCode == HttpStatusCode.NoContent)
					{
						if (_IsOverride)
						{
							_downloader.State = DownloadState.NeedRetry;
						}
						else
						{
							_downloader.State = DownloadState.NoContent;
							_downloader.OnProgresChanged(0);
						}

						_client.Abort();
						return;
					}
					else if (response.StatusCode == HttpStatusCode.Unauthorized)
					{
						EnsureAuthorized();
						_downloader.State = DownloadState.WebException;
						_downloader.OnProgresChanged(0);
						_client.Abort();
						return;
					}
					else if (response.StatusCode == HttpStatusCode.BadRequest)
					{
						responseContent = string.Empty;
						try
						{
							using (var stream = response.GetResponseStream())
							{
								using (StreamReader sr = new StreamReader(stream))
								{
									try
									{
										responseContent = sr.ReadToEnd().ToLower();
									}
									catch
									{
										responseContent = string.Empty;
									}
								}
								LogResponse(response.StatusCode, _client.Method, Request.FullUrl);
							}
						}
						catch (Exception ex)
						{
							AppLog.Error(ex.ToString());
						}
						// A body containing the resource marker string means FileExpired, and any
						// other 400 is a generic failure; the comparison is against the lowercased
						// body.
						if (responseContent.Contains(StringResources.ReadPrefixedString(32282)))
						{
							_downloader.State = DownloadState.FileExpired;
						}
						else
						{
							_downloader.State = DownloadState.WebException;
						}
						_downloader.OnProgresChanged(0);
						return;
					}

					try
					{
						// OK with an explicit zero length is handled the same way as 204.
						if (response.StatusCode == HttpStatusCode.OK && response.ContentLength == 0)
						{
							AppLog.Info(StringResources.ReadPrefixedString(32301), _IsOverride ? StringResources.ReadPrefixedString(32513) : StringResources.ReadPrefixedString(16665), _FileName, _DownloadUrl);
							if (_IsOverride)
							{
								_downloader.State = DownloadState.NeedRetry;
							}
							else
							{
								_downloader.State = DownloadState.NoContent;
								_downloader.OnProgresChanged(0);
							}
							return;
						}
						else if (response.StatusCode != HttpStatusCode.OK)
						{
							AppLog.Debug(StringResources.ReadPrefixedString(32532), _IsOverride ? StringResources.ReadPrefixedString(32513) : StringResources.ReadPrefixedString(16665), _FileName, _DownloadUrl, response.StatusCode);
							_downloader.State = DownloadState.WebException;
							_downloader.OnProgresChanged(0);
							return;
						}
					}
					catch (Exception ex)
					{
						AppLog.Debug(ex.ToString());
					}

					using (Stream stream = response.GetResponseStream())
					{
						// A known length (0 or more) becomes the new total. An unknown length (-1)
						// keeps the previous total, at least 1, as a first guess: a previous total
						// of 0 gives a 1-byte buffer that the loop then doubles.
						total = _downloader.TotalSize = response.ContentLength >= 0 ? response.ContentLength : Math.Max(total, 1L);
						_ReadBuff = new byte[_downloader.TotalSize];
						_CurrentSize = 0;
						_downloader.OnProgresChanged(_CurrentSize);
						int size;
						do
						{
							// Blocks until the downloader's _suspend handle is signaled, so
							// resetting that handle pauses the read loop.
							bool _suspend = _downloader._suspend.WaitOne();
							// Cancellation returns without saving and without changing State.
							if (_downloader._cancel)
							{ return; }

							// When the buffer is full and more data may follow (override set or
							// length unknown), the buffer doubles and TotalSize follows, e.g. 1000
							// of 1000 bytes read grows it to 2000. With a known length and no
							// override, a full buffer asks Read for 0 bytes instead, which returns
							// 0 and ends the loop.
							if (total == _CurrentSize && (_IsOverride || response.ContentLength < 0))
							{
								byte[] buff = new byte[_ReadBuff.Length * 2];
								Buffer.BlockCopy(_ReadBuff, 0, buff, 0, _ReadBuff.Length);
								_ReadBuff = buff;
								total *= 2; _downloader.TotalSize = total;
							}

							size = stream.Read(_ReadBuff, _CurrentSize, (int)total - _CurrentSize);
							if (size == 0)
							{
								// At end of stream, TotalSize becomes the number of bytes actually
								// read, which trims any doubled estimate.
								_downloader.TotalSize = _CurrentSize;
								break;
							}
							_CurrentSize += size;
							// The final count is reported after saving, not here.
							if (_CurrentSize < total)
							{
								_downloader.OnProgresChanged(_CurrentSize);
							}
						} while (size != 0);

						// An override download that produced no bytes is retried instead of saved.
						if (_IsOverride && _downloader.TotalSize == 0)
						{
							_downloader.State = DownloadState.NeedRetry;
							AppLog.Info(StringResources.ReadPrefixedString(32653), _IsOverride ? StringResources.ReadPrefixedString(32513) : StringResources.ReadPrefixedString(16665), _FileName, _DownloadUrl, response.ContentLength); return;
						}
					}
					// Saves the collected bytes. A failed save turns the outcome into
					// WebException; otherwise State keeps whatever value the downloader already
					// had.
					bool ret = OnResult(null);
					if (!ret)
						_downloader.State = DownloadState.WebException;

					_downloader.OnProgresChanged(_CurrentSize);
					AppLog.Debug(StringResources.ReadPrefixedString(32915), _IsOverride ? StringResources.ReadPrefixedString(32513) : StringResources.ReadPrefixedString(16665), _FileName, _downloader.State, _DownloadUrl);
				}
			}
			catch (WebException webEx)
			{
				// Reached for error statuses, aborts (including the timeout abort in
				// WebRequestCallback) and network failures; only an HttpWebResponse carries a
				// status to map.
				using (var response = webEx.Response)
				{
					if (response is HttpWebResponse)
					{
						var httpResponse = response as HttpWebResponse;
						responseContent = string.Empty;
						using (var stream = response.GetResponseStream())
						{
							using (StreamReader sr = new StreamReader(stream))
							{
								try
								{
									responseContent = sr.ReadToEnd().ToLower();
								}
								catch
								{
									responseContent = string.Empty;
								}
							}
							LogResponse(httpResponse.StatusCode, _client.Method, Request.FullUrl);
						}
						switch (httpResponse.StatusCode)
						{
							case HttpStatusCode.NoContent:
								if (_IsOverride)
								{
									_downloader.State = DownloadState.NeedRetry;
								}
								else
								{
									_downloader.State = DownloadState.NoContent;
									_downloader.OnProgresChanged(0);
								}
								break;
							case HttpStatusCode.Unauthorized:
								EnsureAuthorized();
								_downloader.State = DownloadState.WebException;
								_downloader.OnProgresChanged(0);
								break;
							case HttpStatusCode.BadRequest:
								if (responseContent.Contains(StringResources.ReadPrefixedString(32282)))
								{
									_downloader.State = DownloadState.FileExpired;
								}
								else
								{
									_downloader.State = DownloadState.WebException;
								}
								_downloader.OnProgresChanged(0);
								break;
							default:
								AppLog.Debug(StringResources.ReadPrefixedString(32990), _IsOverride ? StringResources.ReadPrefixedString(32513) : StringResources.ReadPrefixedString(16665), httpResponse.StatusCode);
								_downloader.State = DownloadState.WebException;
								_downloader.OnProgresChanged(0);
								break;
						}
					}
					else
					{
						// With no HTTP response, such as after an abort or a connection failure,
						// the outcome is WebException.
						AppLog.Debug(StringResources.ReadPrefixedString(32990), _IsOverride ? StringResources.ReadPrefixedString(32513) : StringResources.ReadPrefixedString(16665), StringResources.ReadPrefixedString(33087));
						AppLog.Error(webEx.ToString()); _downloader.State = DownloadState.WebException;
						_downloader.OnProgresChanged(0);
					}
				}
			}
			catch (Exception ex)
			{
				// Any other failure reports the bytes counted so far as the progress value.
				AppLog.Error(ex.ToString()); _downloader.State = DownloadState.WebException; _downloader.OnProgresChanged(_CurrentSize);
			}
		}

		protected override BaseJsonEntry ExecuteRequest(HttpWebRequest request)
		{
			_client = request;
			// A cancelled manager skips the request entirely and leaves the downloader state
			// unchanged.
			if (SingletonLazy<SquareApiManager>.Instance.Cancel.IsCancellationRequested)
			{
				AppLog.Info(StringResources.ReadPrefixedString(33120)); return null;
			}

			// The request is passed as state, but OnResponseReceived uses _client instead.
			_result = request.BeginGetResponse(new AsyncCallback(OnResponseReceived), request);
			AppLog.Info(StringResources.ReadPrefixedString(33264), _FileName);

			// The wait handle is signaled when the response arrives, so this timeout covers
			// waiting for the response, not reading the body.
			int millTimeOut = 10000;
			var registeredWaitHandle = ThreadPool.RegisterWaitForSingleObject(
					waitObject: _result.AsyncWaitHandle,
					callBack: WebRequestCallback,
					state: request, //Web request Object
					millisecondsTimeOutInterval: millTimeOut,
					executeOnlyOnce: true);
			// The real outcome arrives later through _downloader.State and OnProgresChanged.
			return null;
		}

		private void WebRequestCallback(object state, bool timedOut)
		{
			AppLog.Info(StringResources.ReadPrefixedString(33394), timedOut, _ChannelMid, _MessageId, _FileName, _IsOverride);
			// timedOut is false when the response arrived in time, and then nothing further
			// happens here.
			if (timedOut)
			{
				try
				{
					var request = state as HttpWebRequest;
					if (request != null)
						request.Abort();
				}
				catch (Exception ex)
				{
					AppLog.Error(ex.ToString());
				}
				finally
				{
					// State is set to WebException even if Abort throws.
					_downloader.State = DownloadState.WebException;
				}
			}
		}

		protected override bool OnResult(BaseJsonEntry content)
		{
			byte[] buff;
			// An exactly full buffer is saved as is; otherwise the first _CurrentSize bytes are
			// copied, e.g. 1500 bytes in a 2000-byte buffer yield a 1500-byte array.
			if (_CurrentSize == _ReadBuff.Length)
			{
				buff = _ReadBuff;
			}
			else
			{
				buff = new byte[_CurrentSize];
				Buffer.BlockCopy(_ReadBuff, 0, buff, 0, _CurrentSize);
			}

			return FileDownloadStore.Save(buff, _ChannelMid, _MessageId, _DownloadUrl, _FileName, _Url, _IsOverride);
		}

		#endregion // Method
	}
}
