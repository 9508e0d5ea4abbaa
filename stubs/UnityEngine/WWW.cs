// Stand-in for UnityEngine.WWW and WWWForm (Unity 4 API): a real HTTP form POST; the host gameserver.example is replaced by env var MOTM_SERVER_HOST.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
	public class WWWForm
	{
		internal StringBuilder body = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			AddField(fieldName, value, Encoding.UTF8);
		}

		public void AddField(string fieldName, string value, Encoding e)
		{
			if (body.Length > 0)
				body.Append('&');
			body.Append(HttpUtility.UrlEncode(fieldName, e)).Append('=').Append(HttpUtility.UrlEncode(value, e));
		}
	}

	public class WWW : YieldInstruction
	{
		private const string HostVariable = "MOTM_SERVER_HOST";

		// HttpClient's own timeout bounds the wait in keepWaiting.
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		private Task task;
		private string textValue = string.Empty;
		private string errorValue;

		public WWW(string url, WWWForm form)
		{
			string host = Environment.GetEnvironmentVariable(HostVariable);
			if (string.IsNullOrEmpty(host))
			{
				errorValue = HostVariable + " is not set: nothing sent to " + url;
				task = Task.CompletedTask;
				return;
			}
			string target = url.Replace("gameserver.example", host);
			string content = form.body.ToString();
			task = Task.Run(() => Post(target, content));
		}

		private void Post(string url, string content)
		{
			try
			{
				StringContent body = new StringContent(content, Encoding.UTF8, "application/x-www-form-urlencoded");
				using (HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = body }))
				{
					using (StreamReader reader = new StreamReader(response.Content.ReadAsStream(), Encoding.UTF8))
						textValue = reader.ReadToEnd();
					if (!response.IsSuccessStatusCode)
						errorValue = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				errorValue = e.Message;
			}
		}

		public bool isDone
		{
			get { return task.IsCompleted; }
		}

		public string text
		{
			get { return isDone ? textValue : string.Empty; }
		}

		public string error
		{
			get { return isDone ? errorValue : null; }
		}

		// Blocks until the answer is in, so that a simulated run does not depend on the network's timing.
		public override bool keepWaiting
		{
			get
			{
				task.Wait();
				return false;
			}
		}
	}
}
