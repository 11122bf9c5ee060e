// Stand-in server for the messenger's servers, written from the library's callers: the boards of
// the app proxy (polls of a chat room, announcements, service desk, disclaimer, chatbot commands
// and assistant menu, calendar, Slack policy) and the directory's update check. What an
// administrator publishes (announcements, service desk entries, bots, schedules, disclaimer,
// policy text, app releases, area codes) comes in as JSON through the directory's "board/KIND"
// routes.
namespace SquareServer
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.Model;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Presence2;

    internal sealed class Poll
    {
        internal string Id;
        internal string RoomId;
        internal string QuestionId;
        internal long Creator;
        internal string Title;
        internal DateTime Start;
        internal DateTime? End;
        internal bool Anonymous;
        internal bool Addible;
        internal bool Multiple;
        internal bool Closed;
        internal readonly List<PollOption> Options = new List<PollOption>();
    }

    internal sealed class PollOption
    {
        internal string Id;
        internal string Text;
        internal readonly List<long> Voters = new List<long>();
    }

    internal sealed partial class Services
    {
        // The stand-in's own limit of open polls in one room; one more is refused with the body
        // CreatePollRequest recognises.
        private const int MaxOpenPolls = 10;

        private readonly List<Poll> polls = new List<Poll>();
        private readonly Dictionary<string, List<JObject>> boards = new Dictionary<string, List<JObject>>();
        private readonly HashSet<long> slackAgreed = new HashSet<long>();
        private long nextBoardId = 1;

        // What the routes that read a kind need of its items; an item without it is refused.
        private static readonly Dictionary<string, Func<JObject, bool>> BoardNeeds = new Dictionary<string, Func<JObject, bool>>
        {
            ["announcement"] = a => a["text"] != null,
            ["bot"] = b => b["botId"]?.Type == JTokenType.Integer,
            ["schedule"] = s => s["target"] != null && ParseScheduleTime((string)s["start"]) != null && ParseScheduleTime((string)s["end"]) != null,
            ["slackpolicy"] = p => p["text"] != null,
            ["release"] = r => Version.TryParse((string)r["version"], out _),
        };

        partial void RegisterBoards()
        {
            foreach (string kind in new[] { "announcement", "servicedesk", "bot", "schedule", "disclaimer", "slackpolicy", "release", "accode" })
            {
                http.Route(string.Empty, "board/" + kind, call => Publish(kind, call));
            }
            http.Route(string.Empty, "/" + nameof(SystemInfoRequest), DisclaimerServers);
            http.Route(string.Empty, "/" + nameof(ActionRequest), VersionInfo);
            string ap = HttpFront.AppProxy;
            http.Route(ap, S(21570), Authorized(CreatePoll));
            http.Route(ap, S(22101), Authorized(ClosePoll));
            http.Route(ap, S(22076), Authorized(DeletePoll));
            http.Route(ap, S(22589), Authorized(AnswerPoll));
            http.Route(ap, S(20866), Authorized(AddPollOptions));
            http.Route(ap, S(22476), Authorized(ReadPoll));
            http.Route(ap, S(22320), Authorized(PollList));
            http.Route(ap, S(22497), Authorized(PollRespondents));
            http.Route(ap, S(161989), Authorized(Announcements));
            http.Route(ap, S(20831), Authorized(Servicedesk));
            http.Route(ap, S(22181), Disclaimer);
            http.Route(ap, S(21345), Authorized(BotCommands));
            http.Route(ap, S(21403), Authorized(DrawerMenu));
            http.Route(ap, S(22351), Authorized(Schedules));
            http.Route(ap, S(21457), Authorized(SlackPolicy));
        }

        // POST board/KIND with a JSON object, whatever its Content-Type: kept with an id and the
        // time it arrived. Strings are kept as sent (no date parsing).
        private Reply Publish(string kind, Call call)
        {
            if (call.Method != "POST")
            {
                return Reply.Error(405, "POST expected");
            }
            JObject item;
            try
            {
                item = JObject.Load(new JsonTextReader(new StringReader(Encoding.UTF8.GetString(call.Content))) { DateParseHandling = DateParseHandling.None });
            }
            catch (JsonReaderException)
            {
                return Reply.Error(400, "JSON object expected");
            }
            if (BoardNeeds.TryGetValue(kind, out Func<JObject, bool> needs) && !needs(item))
            {
                return Reply.Error(400, "item lacks what " + kind + " needs");
            }
            lock (state.Lock)
            {
                item["id"] = nextBoardId++;
                item["time"] = State.Now;
                State.Entry(boards, kind).Add(item);
                return Reply.Json(item);
            }
        }

        private List<JObject> Board(string kind)
        {
            List<JObject> list;
            return boards.TryGetValue(kind, out list) ? list : new List<JObject>();
        }

        private JObject Published(string kind, long id)
        {
            return Board(kind).FirstOrDefault(b => (long)b["id"] == id);
        }

        // SystemInfoRequest: the disclaimer servers are the ones of the directory.
        private Reply DisclaimerServers(Call call)
        {
            var directory = (GldGetServerAddressResponseEntry)Directory(call).Body;
            return Reply.Json(new GetDisclaimerServerResponeEntry { Primary = directory.Primary, Secondary = directory.Secondary });
        }

        // ActionRequest: the newest published release of the platform, and whether it is newer
        // than the version the client runs.
        private Reply VersionInfo(Call call)
        {
            // The client sends its product version, which may carry "+build" or "-label".
            Version current;
            if (!Version.TryParse((call.Q(19750) ?? string.Empty).Split('+', '-')[0], out current))
            {
                return Reply.Error(400, "invalid_request");
            }
            string platform = call.Q(19784);
            lock (state.Lock)
            {
                JObject release = Board("release")
                    .Where(r => (string)r["platform"] == null || (string)r["platform"] == platform)
                    .OrderByDescending(r => Version.Parse((string)r["version"]))
                    .FirstOrDefault();
                var reply = new GetVersionInfoResponseEntry();
                if (release != null)
                {
                    string url = (string)release["url"] ?? string.Empty;
                    reply.latestAppVersion = (string)release["version"];
                    reply.availableUpdate = Version.Parse(reply.latestAppVersion) > current;
                    reply.enableDownload = url.Length > 0;
                    reply.availableStartTimestamp = (long)release["time"];
                    reply.availableEndTimestamp = (long)release["time"] + 7L * 24 * 3600 * 1000;
                    if (url.Length > 0)
                    {
                        reply.downloadInfo.Add(new GetDownloadInfoResponseEntry { downloadType = "FULL_MSE_MSI", downloadUrl = url });
                    }
                }
                return Reply.Json(reply);
            }
        }

        private static string Flag(bool value)
        {
            return value ? "1" : "0";
        }

        private Poll FindPoll(Call call)
        {
            string room = call.Q(20007), id = call.Q(20913);
            return polls.FirstOrDefault(p => p.RoomId == room && p.Id == id);
        }

        // ScheduledMessageRequest: a poll of the room with one question and its options. The end
        // time is kept when it reads as a time.
        private Reply CreatePoll(Call call, User user)
        {
            string room = call.Q(20007), title = call.B(21724);
            var envelope = call.Body[S(21739)] as JObject;
            var options = envelope == null ? null : envelope[S(21123)] as JArray;
            if (string.IsNullOrEmpty(room) || string.IsNullOrEmpty(title) || options == null || options.Count == 0)
            {
                return Reply.Error(400, "invalid_request");
            }
            if (polls.Count(p => p.RoomId == room && !p.Closed) >= MaxOpenPolls)
            {
                return new Reply { Status = 400, Body = S(35317) };
            }
            DateTime end;
            var poll = new Poll
            {
                Id = (nextBoardId++).ToString(),
                QuestionId = (nextBoardId++).ToString(),
                RoomId = room,
                Creator = user.Id,
                Title = title,
                Start = DateTime.UtcNow,
                End = DateTime.TryParse(call.B(21595), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out end) ? end : (DateTime?)null,
                Anonymous = call.B(21705) == S(8226),
                Addible = (string)envelope[S(21760)] == S(8226),
                Multiple = (string)envelope[S(20965)] == S(8229)
            };
            foreach (JToken option in options.OrderBy(o => (int)o[S(21020)]))
            {
                poll.Options.Add(new PollOption { Id = (nextBoardId++).ToString(), Text = (string)option[S(21051)] });
            }
            polls.Add(poll);
            return Reply.Json(new CreatePollResponseEntry { srvyId = poll.Id });
        }

        // ContactUpdateRequest: the creator closes an open poll.
        private Reply ClosePoll(Call call, User user)
        {
            Poll poll = FindPoll(call);
            if (poll == null || poll.Creator != user.Id || poll.Closed)
            {
                return Reply.Error(404, "no such open poll");
            }
            poll.Closed = true;
            return Reply.Json(new PollCloseEntry { srvyId = poll.Id });
        }

        // ContactRequest: the creator deletes a poll.
        private Reply DeletePoll(Call call, User user)
        {
            Poll poll = FindPoll(call);
            if (poll == null || poll.Creator != user.Id)
            {
                return Reply.Error(404, "no such poll");
            }
            polls.Remove(poll);
            return Reply.Json(null);
        }

        // SubmitExamplesRequest: the user's choice for the poll's question replaces an earlier one.
        private Reply AnswerPoll(Call call, User user)
        {
            Poll poll = FindPoll(call);
            var question = (call.Body[S(22618)] as JArray)?.FirstOrDefault() as JObject;
            if (poll == null || poll.Closed || question == null || (string)question[S(20939)] != poll.QuestionId)
            {
                return Reply.Error(400, "invalid_request");
            }
            var chosen = ((question[S(21123)] as JArray) ?? new JArray()).Select(a => poll.Options.FirstOrDefault(o => o.Id == (string)a[S(21081)])).ToList();
            if (chosen.Count == 0 || chosen.Contains(null) || (!poll.Multiple && chosen.Count > 1))
            {
                return Reply.Error(400, "invalid_request");
            }
            Vote(poll, user, chosen);
            return Reply.Json(new AddRespPollResponseEntry { SrvyId = poll.Id });
        }

        private static void Vote(Poll poll, User user, IEnumerable<PollOption> chosen)
        {
            foreach (PollOption option in poll.Options)
            {
                option.Voters.Remove(user.Id);
            }
            foreach (PollOption option in chosen.Distinct())
            {
                option.Voters.Add(user.Id);
            }
        }

        // ExampleSubmitRequest: options without an id are added to a poll that allows it; the
        // answers that carry a response are the user's choice.
        private Reply AddPollOptions(Call call, User user)
        {
            Poll poll = FindPoll(call);
            var answers = call.Body[S(21123)] as JArray;
            if (poll == null || poll.Closed || !poll.Addible || call.Q(20926) != poll.QuestionId || answers == null)
            {
                return Reply.Error(400, "poll closed or options fixed");
            }
            var chosen = new List<PollOption>();
            foreach (JToken answer in answers)
            {
                string id = (string)answer[S(21081)];
                PollOption option = poll.Options.FirstOrDefault(o => o.Id == id);
                if (option == null)
                {
                    string text = (string)answer[S(21051)];
                    if (string.IsNullOrEmpty(text) || id != null)
                    {
                        return Reply.Error(400, "invalid option");
                    }
                    option = poll.Options.FirstOrDefault(o => o.Text == text);
                    if (option == null)
                    {
                        poll.Options.Add(option = new PollOption { Id = (nextBoardId++).ToString(), Text = text });
                    }
                }
                if (answer[S(21102)] != null && answer[S(21102)].Type != JTokenType.Null)
                {
                    chosen.Add(option);
                }
            }
            if (chosen.Count > 0)
            {
                Vote(poll, user, chosen);
            }
            return Reply.Json(new AddRespPollResponseEntry { SrvyId = poll.Id });
        }

        private ReadPollResponseEntry PollEntry(Poll poll, User viewer)
        {
            return new ReadPollResponseEntry
            {
                srvyId = poll.Id,
                qustId = poll.QuestionId,
                srvyTtl = poll.Title,
                srvyStatsCdByUtil = poll.Closed ? "STAKCD03" : "STAKCD02",
                cnvtRegrEpid = poll.Creator.ToString(),
                srvyStrtDt = poll.Start.ToString("o"),
                srvyEndDt = poll.End?.ToString("o"),
                regDt = poll.Start.ToString("o"),
                rspndEmpNum = poll.Options.SelectMany(o => o.Voters).Distinct().Count().ToString(),
                anmsUseYn = Flag(poll.Anonymous),
                rspsExmpAddYn = Flag(poll.Addible),
                qustRspsTypeCd = poll.Multiple ? "2" : "1",
                exampleVOs = poll.Options.Select((o, i) => new ExampleVO
                {
                    RspsExmpId = o.Id,
                    RspsExmpCn = o.Text,
                    RspsExmpAlignNo = i,
                    RspsCnt = o.Voters.Count,
                    ChosenFlag = Flag(o.Voters.Contains(viewer.Id))
                }).ToList()
            };
        }

        // LoginRequest2: one poll of the room as the user sees it.
        private Reply ReadPoll(Call call, User user)
        {
            Poll poll = FindPoll(call);
            return poll == null ? Reply.Error(404, "no such poll") : Reply.Json(PollEntry(poll, user));
        }

        // LookupRequest: the room's polls, as a bare list.
        private Reply PollList(Call call, User user)
        {
            string room = call.Q(20007);
            return Reply.Json(polls.Where(p => p.RoomId == room).Select(p => PollEntry(p, user)).ToList());
        }

        // SearchRequest: one page of the users who chose an option; not for anonymous polls.
        private Reply PollRespondents(Call call, User user)
        {
            Poll poll = FindPoll(call);
            int page, size;
            PollOption option = poll == null || call.Q(20926) != poll.QuestionId ? null : poll.Options.FirstOrDefault(o => o.Id == call.Q(22530));
            if (option == null || poll.Anonymous || !int.TryParse(call.Q(22551), out page) || !int.TryParse(call.Q(22572), out size) || page < 0 || size <= 0)
            {
                return Reply.Error(400, "invalid_request");
            }
            var voters = option.Voters.Select(state.FindUser).Where(u => u != null).ToList();
            var elements = voters.Skip(page * size).Take(size).ToList();
            if (elements.Count == 0)
            {
                return new Reply { Status = 204 };
            }
            return Reply.Json(new ElementPageEntry
            {
                elements = elements.Select(u => new ElementPageEntry.element { cnvtEpid = u.Email }).ToList(),
                totalElements = voters.Count,
                pageNumber = page,
                totalPages = (voters.Count + size - 1) / size
            });
        }

        // UserIdParams: the announcements of the 180 days before the given time and after it, so
        // that the client's store, which drops what the server no longer lists in that window,
        // keeps them.
        private Reply Announcements(Call call, User user)
        {
            long since;
            if (!long.TryParse(call.Q(138213), out since))
            {
                return Reply.Error(400, "invalid_request");
            }
            long from = since - 180L * 24 * 3600 * 1000;
            return Reply.Json(new GetAnnouncementListResponseEntry
            {
                announcements = Board("announcement").Where(a => (long)a["time"] >= from).Select(a => new AnnouncementMessageEntry
                {
                    MessageId = (long)a["id"],
                    SentTime = (long)a["time"],
                    ReceiverId = user.Id,
                    SenderName = (string)a["sender"],
                    Message = new AnnouncementMessage
                    {
                        Type = "text",
                        Content = (string)a["text"],
                        Contents = new AnnouncementMessageContent { Title = (string)a["title"], Text = (string)a["text"] }
                    }
                }).ToList()
            });
        }

        // InfoRequest: the published service desk entries.
        private Reply Servicedesk(Call call, User user)
        {
            return Reply.Json(new ServicedeskInfoResponseEntry { Servicedesk = Board("servicedesk").Select(s => new ServicedeskEntry { Fields = s }).ToList() });
        }

        // SessionInitRequest (GET): the newest disclaimer; DisclaimerAcceptRequest (POST): it is
        // accepted, all of its parts, and comes back as the accepted one. Both may come before
        // log-on (GetDisclaimerServer makes its own cancellation source), so no token is asked.
        private Reply Disclaimer(Call call)
        {
            string id;
            lock (state.Lock)
            {
                JObject current = Board("disclaimer").LastOrDefault();
                if (current == null)
                {
                    return Reply.Error(404, "no disclaimer");
                }
                id = current["id"].ToString();
            }
            if (call.Method == "POST")
            {
                var parts = call.Body[S(22660)] as JArray;
                if (call.B(22635) != id || parts == null || parts.Count == 0 || parts.Any(p => !(bool)p["accept"]))
                {
                    return Reply.Error(400, "invalid_request");
                }
            }
            return Reply.Json(new DisclaimerResponseEntry { DisclaimerID = id });
        }

        // IdPayload: the commands of a published bot.
        private Reply BotCommands(Call call, User user)
        {
            long id;
            JObject bot = long.TryParse(call.Q(21392), out id) ? Board("bot").FirstOrDefault(b => (long?)b["botId"] == id) : null;
            if (bot == null)
            {
                return Reply.Error(404, "no such bot");
            }
            return Reply.Json(new ChatbotCommandListResponseEntry
            {
                ChatbotCommandList = ((bot["commands"] as JArray) ?? new JArray()).OfType<JObject>().Select(c => new ChatbotCommandListResponseEntry.BotCommand { Fields = c }).ToList()
            });
        }

        // IdRequest: the drawer menu of a published assistant bot.
        private Reply DrawerMenu(Call call, User user)
        {
            long id;
            JObject bot = long.TryParse(call.Q(21442), out id) ? Board("bot").FirstOrDefault(b => (long?)b["botId"] == id && b["menu"] is JObject) : null;
            return bot == null ? Reply.Error(404, "no such assistant") : Reply.Json(new SiGetPADrawerMenuResponseEntry { Fields = (JObject)bot["menu"] });
        }

        // "yyyy-MM-ddTHH:mm:ss" and an offset; GetScheduleListToday writes a positive offset
        // without its sign.
        private static readonly Regex ScheduleTime = new Regex(@"^(\d{4}-\d\d-\d\dT\d\d:\d\d:\d\d)([+-]?)(\d\d:\d\d)$");

        private static DateTimeOffset? ParseScheduleTime(string text)
        {
            Match match = ScheduleTime.Match(text ?? string.Empty);
            DateTimeOffset time;
            return match.Success && DateTimeOffset.TryParse(match.Groups[1].Value + (match.Groups[2].Value == "-" ? "-" : "+") + match.Groups[3].Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out time) ? time : (DateTimeOffset?)null;
        }

        // RegisterRequest: the published schedules of the target that overlap the range, as a
        // bare list.
        private Reply Schedules(Call call, User user)
        {
            DateTimeOffset? start = ParseScheduleTime(call.Q(22414)), end = ParseScheduleTime(call.Q(22429));
            string target = call.Q(22440);
            if (start == null || end == null || end < start || string.IsNullOrEmpty(target))
            {
                return Reply.Error(400, "invalid_request");
            }
            return Reply.Json(Board("schedule").Where(s => (string)s["target"] == target
                && ParseScheduleTime((string)s["start"]) <= end && ParseScheduleTime((string)s["end"]) >= start).ToList());
        }

        // LanguageRequest (GET): the newest policy text and whether the user agreed;
        // DisclaimerStatusRequest2 (POST): the user agrees or withdraws.
        private Reply SlackPolicy(Call call, User user)
        {
            if (call.Method == "POST")
            {
                string status = call.B(22675);
                if (status != S(22719) && status != S(22706))
                {
                    return Reply.Error(400, "invalid_request");
                }
                if (status == S(22719))
                {
                    slackAgreed.Add(user.Id);
                }
                else
                {
                    slackAgreed.Remove(user.Id);
                }
                return Reply.Json(null);
            }
            JObject policy = Board("slackpolicy").LastOrDefault();
            return Reply.Json(new SiGetSlackServicePolicyResponseEntry
            {
                AgreementStatus = slackAgreed.Contains(user.Id),
                PolicyTitle = policy == null ? string.Empty : (string)policy["title"],
                PolicyText = policy == null ? string.Empty : (string)policy["text"]
            });
        }
    }
}
