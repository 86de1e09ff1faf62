// Stand-in for the social SDK (not the SDK): sign-in is granted when asked for, and a photo post
// writes the form's image to a file in the system temp folder instead of sending it anywhere.
using System;
using System.Collections.Generic;
using System.IO;

namespace Facebook.Unity
{
	public enum HttpMethod { POST }

	public interface IGraphResult
	{
		string Error { get; }
	}

	public interface ILoginResult { }

	public interface IShareResult
	{
		bool Cancelled { get; }
		string Error { get; }
		string PostId { get; }
	}

	class Result : IGraphResult, ILoginResult
	{
		public string Error { get; set; }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn { get; private set; }

		public static void Init (Action onInitComplete, Action<bool> onHideUnity, string authResponse)
		{
			IsInitialized = true;
		}

		public static void ActivateApp () { }

		public static void LogInWithPublishPermissions (IEnumerable<string> permissions, Action<ILoginResult> callback)
		{
			IsLoggedIn = true;
			callback (new Result ());
		}

		public static void API (string query, HttpMethod method, Action<IGraphResult> callback, UnityEngine.WWWForm formData)
		{
			Result result = new Result ();
			try {
				string path = Path.Combine (Path.GetTempPath (), formData.fileName);
				File.WriteAllBytes (path, formData.data);
				UnityEngine.Debug.Log (method + " " + query + ": " + path);
			} catch (Exception e) {
				result.Error = e.Message;
			}
			callback (result);
		}
	}
}
