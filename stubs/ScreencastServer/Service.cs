// Stand-in for the hosted Screencast service: the dispatch of a method name to its handler, the
// signature rule, and the helpers the handlers share. The handlers are named after the methods,
// dots turned into underscores, and return what goes under <rsp>.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Mail;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using ObsaDex.Net.Rest;
using ObsaDex.Screencast.Security;
using ErrorCode = ObsaDex.Screencast.Api.ScreencastException.ErrorCode;

namespace ScreencastServer
{
	public partial class Service
	{
		private readonly Store _store;
		private readonly string _secretKey;
		/// <summary>Auth code to user id.</summary>
		private readonly Dictionary<string, string> _authCodes = new Dictionary<string, string>();
		private readonly object _lock = new object();

		public Service(Store store, string secretKey)
		{
			_store = store;
			_secretKey = secretKey;
		}

		#region Dispatch
		public bool Knows(string method)
		{
			return Find(method) != null;
		}

		public object Perform(string method, Call call)
		{
			MethodInfo handler = Find(method);
			if (handler == null)
				throw new ServiceException(ErrorCode.InvalidMethod, "Unknown method \"" + method + "\".");
			lock (_lock)
			{
				return handler.Invoke(this, BindingFlags.DoNotWrapExceptions, null, new object[] { call }, null);
			}
		}

		private MethodInfo Find(string method)
		{
			if (!method.StartsWith("Screencast.", StringComparison.Ordinal))
				return null;
			return GetType().GetMethod(method.Replace('.', '_'), BindingFlags.Instance | BindingFlags.NonPublic);
		}

		/// <summary>
		/// Every parameter but the signature, ordered by name, each name followed by its value,
		/// checksummed with the secret key and written as hex.
		/// </summary>
		public string Sign(Dictionary<string, string> parameters)
		{
			StringBuilder text = new StringBuilder();
			foreach (string name in parameters.Keys.Where(k => k != "signature").OrderBy(k => k, StringComparer.Ordinal))
				text.Append(name).Append(parameters[name]);
			return RestUtil.ToHexString(new SecretKeyChecksum().Compute(Encoding.UTF8.GetBytes(text.ToString()), _secretKey));
		}
		#endregion

		#region Helpers
		private static ServiceException Fail(ErrorCode code, string message)
		{
			return new ServiceException(code, message);
		}

		private static string NewToken()
		{
			// Longer than 36 characters, so ObsaDex.Net sends it as a bearer token.
			return Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
		}

		private static string Date(DateTime date)
		{
			return date.ToString("M/d/yyyy h:mm:ss tt", CultureInfo.InvariantCulture);
		}

		private static bool IsEmail(string text)
		{
			MailAddress address;
			return text != null && MailAddress.TryCreate(text, out address) && address.Address == text;
		}

		/// <summary>The user of the call's auth code.</summary>
		private User Caller(Call call)
		{
			User user = CallerOrNull(call);
			if (user == null)
				throw Fail(ErrorCode.UserNotAuthorized, "A valid authCode is needed.");
			return user;
		}

		/// <summary>The user of the call's auth code, null without one; an unknown code fails.</summary>
		private User CallerOrNull(Call call)
		{
			string code = call.Get("authCode");
			if (code == null)
				return null;
			string userId;
			if (!_authCodes.TryGetValue(code, out userId))
				throw Fail(ErrorCode.UserNotAuthorized, "The authCode is not valid.");
			return _store.Users.First(u => u.UserId == userId);
		}

		private static void CheckOwner(User caller, string ownerId)
		{
			if (caller.UserId != ownerId && caller.AccessLevel != "Admin")
				throw Fail(ErrorCode.InsufficientPermission, "That belongs to another user.");
		}

		private User UserNamed(string userName)
		{
			User user = _store.Users.FirstOrDefault(u => string.Equals(u.UserName, userName, StringComparison.OrdinalIgnoreCase));
			if (user == null)
				throw Fail(ErrorCode.UserNameDoesNotExist, "No user named \"" + userName + "\".");
			return user;
		}

		private User UserWithId(string userId)
		{
			User user = _store.Users.FirstOrDefault(u => u.UserId == userId);
			if (user == null)
				throw Fail(ErrorCode.UserNameDoesNotExist, "No user with id \"" + userId + "\".");
			return user;
		}

		/// <summary>The account named by userName, emailAddress or userId.</summary>
		private User Account(Call call)
		{
			if (call.Get("userName") != null)
				return UserNamed(call.Get("userName"));
			if (call.Get("emailAddress") != null)
			{
				User user = _store.Users.FirstOrDefault(u => string.Equals(u.Email, call.Get("emailAddress"), StringComparison.OrdinalIgnoreCase));
				if (user == null)
					throw Fail(ErrorCode.EmailAddressDoesNotExist, "No user with that e-mail address.");
				return user;
			}
			return UserWithId(call.Required("userId"));
		}

		/// <summary>The account named by the call, which must be the caller's own or the caller an Admin.</summary>
		private User OwnAccount(Call call)
		{
			User caller = Caller(call);
			User user = Account(call);
			CheckOwner(caller, user.UserId);
			return user;
		}

		private AccountLevel LevelOf(User user)
		{
			return _store.AccountLevels.First(l => l.Name == user.AccountLevel);
		}

		/// <summary>Removes the set and its media, also from every folder and playlist.</summary>
		private void RemoveMediaSet(MediaSet set)
		{
			_store.MediaSets.Remove(set);
			foreach (MediaGroup group in _store.MediaGroups)
				group.MediaSetIds.Remove(set.MediaSetId);
			foreach (Playlist playlist in _store.Playlists)
				playlist.MediaSetIds.Remove(set.MediaSetId);
		}

		/// <summary>
		/// Filters by title (filter), sorts (sortOrder) and pages (startValue, numberToGet).
		/// </summary>
		private static IEnumerable<T> List<T>(IEnumerable<T> items, Call call, Func<T, string> title, Func<T, DateTime> created, Func<T, DateTime> modified)
		{
			string filter = call.Get("filter");
			if (filter != null)
				items = items.Where(i => (title(i) ?? string.Empty).IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0);
			switch (call.Get("sortOrder"))
			{
				case "createAsc": items = items.OrderBy(created); break;
				case "createDesc": items = items.OrderByDescending(created); break;
				case "modifyAsc": items = items.OrderBy(modified); break;
				case "modifyDesc": items = items.OrderByDescending(modified); break;
				case "titleAsc": items = items.OrderBy(title, StringComparer.OrdinalIgnoreCase); break;
				case "titleDesc": items = items.OrderByDescending(title, StringComparer.OrdinalIgnoreCase); break;
			}
			long start = call.Number("startValue");
			if (start > 1)
				items = items.Skip((int)(start - 1));
			long count = call.Number("numberToGet");
			if (count > 0)
				items = items.Take((int)count);
			return items.ToList();
		}
		#endregion
	}
}
