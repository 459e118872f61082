// Stand-in for the Unity engine: WWW and WWWForm. The stats server is not rebuilt: a request keeps its
// address and fields, logs them and sends nothing.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    public class WWW
    {
        private readonly WWWForm _form;

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            _form = form;
            StringBuilder line = new StringBuilder("WWW: ").Append(url);
            foreach (KeyValuePair<string, string> field in form.fields)
            {
                line.Append(' ').Append(field.Key).Append('=').Append(field.Value);
            }
            Debug.Log(line.ToString());
        }

        public string url { get; private set; }
    }
}
