// Stand-in for the maker's server library: the package display (ActPackage), the records sent
// (ActTransmission: printed, nothing goes on the network) and the server address
// (ServerExamination.BaseURL, a setting: SERVER_BASE_URL, else this machine).
using System;
using System.Collections;
using UnityEngine;

public class ActPackage : MonoBehaviour
{
	public bool EnableDisplay() { return true; }
	public void Display() { Engine.Print("package: shown"); }
	public void Close() { Engine.Print("package: closed"); }
}

public static class ServerExamination
{
	public static string BaseURL
	{
		get
		{
			string url = Environment.GetEnvironmentVariable("SERVER_BASE_URL");
			return string.IsNullOrEmpty(url) ? "http://localhost" : url;
		}
	}
}

namespace ActTransmission
{
	public class PostData
	{
		internal readonly string kind;
		internal readonly int value;

		public PostData(string kind, int value)
		{
			this.kind = kind;
			this.value = value;
		}
	}

	public static class DataTransmission
	{
		public static IEnumerator LogToServer(bool wait, PostData data)
		{
			Engine.Print("send: " + data.kind + " " + data.value + " to " + ServerExamination.BaseURL);
			yield break;
		}
	}
}
