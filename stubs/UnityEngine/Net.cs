// Stand-in for the Unity engine: WWW, WWWForm, AsyncOperation and the Android billing bridge.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>A level load in progress; done when the load completes.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_done;
        public bool isDone => m_done;
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => m_fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>A real HTTP request; its outcome shows at the start of the frame after it arrives.</summary>
    public sealed class WWW
    {
        private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly Task<KeyValuePair<string, string>> m_task;
        private bool m_done;
        private string m_text = "";
        private string m_error;

        /// <summary>POSTs the form's fields url-encoded.</summary>
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            m_task = Task.Run(() => Send(url, form));
            Engine.Track(this);
        }

        public string url { get; }
        public bool isDone => m_done;
        public string text => m_text;

        /// <summary>Null after an HTTP 2xx answer, else what went wrong.</summary>
        public string error => m_error;
        internal void Wait() => m_task.Wait();

        // Latches the outcome once the request has finished; true when done.
        internal bool Poll()
        {
            if (!m_done && m_task.IsCompleted)
            {
                m_text = m_task.Result.Key;
                m_error = m_task.Result.Value;
                m_done = true;
            }
            return m_done;
        }

        // The body and the error (null on success).
        private static async Task<KeyValuePair<string, string>> Send(string url, WWWForm form)
        {
            try
            {
                using (HttpResponseMessage response = await s_client.PostAsync(url, new FormUrlEncodedContent(form.m_fields)).ConfigureAwait(false))
                {
                    string body = Encoding.UTF8.GetString(await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false));
                    string error = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
                    return new KeyValuePair<string, string>(body, error);
                }
            }
            catch (Exception ex)
            {
                return new KeyValuePair<string, string>("", ex.Message);
            }
        }
    }

    /// <summary>The Java side as the game reaches it: the current activity, whose Pay it calls.</summary>
    public class AndroidJavaObject
    {
        internal static string s_paidStatus;

        internal AndroidJavaObject()
        {
        }

        /// <summary>For tests: Pay answers this status (e.g. "success") until Engine.Reset.</summary>
        public static void AnswerPaid(string status) => s_paidStatus = status;

        /// <summary>Pay(code, ...) answers "status;...;code" to the root "UI Root" on a later frame.</summary>
        public void Call(string methodName, params object[] args)
        {
            string code = Convert.ToString(args[0], CultureInfo.InvariantCulture);
            string status = s_paidStatus ?? "fail";
            Debug.Log("Billing: Pay " + code + " answers " + status);
            Engine.QueueMessage("UI Root", "resultMessgae", status + ";standin;" + code);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }

        /// <summary>The current activity (the game reads only UnityPlayer.currentActivity).</summary>
        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();
    }
}
