/*
 * Hooks a task-based method into the start of each request, so the pipeline waits for its download
 * to finish before request processing continues.
 */
using System;
using System.Web;
using System.Net;
using System.Threading.Tasks;

namespace ValmeNia.Demos {
    public class MyAsyncModule : IHttpModule {
        public void Dispose() {
        }

        public void Init(HttpApplication context) {
            // The helper adapts the Task-returning method to the begin/end delegate pair that
            // AddOnBeginRequestAsync expects.
            EventHandlerTaskAsyncHelper wrapper = new EventHandlerTaskAsyncHelper(this.CallService);
            context.AddOnBeginRequestAsync(wrapper.BeginEventHandler, wrapper.EndEventHandler);
        }

        private async Task CallService(object sender, EventArgs e) {
            var webClient = new WebClient();
            String downloadString = await webClient.DownloadStringTaskAsync("http://www.asp.net/");
            downloadString += "TEST!";
        }
    }
}
