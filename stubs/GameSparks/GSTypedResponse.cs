// Stand-in for GameSparks' GSTypedResponse (base of the response classes): reads the server's answer.
using System.Collections.Generic;

namespace GameSparks.Core
{
    public class GSTypedResponse
    {
        protected readonly GSData response;

        public GSTypedResponse(GSData response)
        {
            this.response = response;
        }

        public bool HasErrors
        {
            get { return response.ContainsKey("error"); }
        }

        /// <summary>The answer's "error" object; an error given as a plain value reads as {"error": value}.</summary>
        public GSData Errors
        {
            get
            {
                if (!HasErrors)
                    return null;
                GSData errors = response.GetGSData("error");
                if (errors != null)
                    return errors;
                return new GSRequestData().Add("error", response.BaseData["error"]);
            }
        }

        public GSData ScriptData
        {
            get { return response.GetGSData("scriptData"); }
        }

        public GSData BaseData
        {
            get { return response; }
        }

        /// <summary>The whole answer as parsed JSON: objects are Dictionary&lt;string, object&gt;, lists List&lt;object&gt;.</summary>
        public IDictionary<string, object> JSONData
        {
            get { return (IDictionary<string, object>)GSData.ToPlain(response); }
        }
    }
}
