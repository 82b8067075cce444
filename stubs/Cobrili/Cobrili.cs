// Stand-in for the COM interop types of the Cobrili HTML help viewer (CLSID
// 4AB9E79B-36BD-41F5-8E80-440735BA8AEF), which does not exist on Linux. It keeps the opened
// documents in memory; while it is visible, a plain window titled with the current helpset and
// topic stands for the viewer, and each opened topic is written to the console.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Cobrili
{
    public interface IApplication
    {
        IDocuments Documents { get; }

        int Visible { get; set; }

        int SetCallingApplication(string applicationName, string applicationExe);

        int SetMasterHelpset(string masterHelpsetId, string applicationExe);
    }

    public interface IDocuments
    {
        int Count { get; }

        ICobriliDocument Item(int index);

        ICobriliDocument OpenWithParam3(string documentId, string externalId, string applicationExe,
            string name1, string value1, string name2, string value2, string name3, string value3);
    }

    public interface ICobriliDocument
    {
        string Id { get; }

        /// <summary>
        /// 1 while the document is open, else 0.
        /// </summary>
        int IsOpen { get; }

        int JumpToTopic(string externalId);

        int JumpToTopicWithMetaData(string externalId, string[] metaData);

        int JumpToTopicWithAnchorAndMetaData(string externalId, string applicationExe, string anchor, string[] metaData);

        void Close();
    }

    /// <summary>
    /// The creatable class: <c>new Application()</c> makes an <see cref="ApplicationClass"/>.
    /// </summary>
    [ComImport]
    [Guid("4AB9E79B-36BD-41F5-8E80-440735BA8AEF")]
    [CoClass(typeof(ApplicationClass))]
    public interface Application : IApplication
    {
    }

    public class ApplicationClass : Application, IDocuments
    {
        private readonly List<CobriliDocument> documents = new List<CobriliDocument>();

        private Form window;

        public IDocuments Documents => this;

        public int Visible
        {
            get => this.window != null && !this.window.IsDisposed ? 1 : 0;
            set
            {
                if (value == 1 && this.Visible == 0)
                {
                    this.ShowWindow();
                }
            }
        }

        public string MasterHelpsetId { get; private set; }

        public int SetCallingApplication(string applicationName, string applicationExe)
        {
            return string.IsNullOrEmpty(applicationExe) ? 0 : 1;
        }

        public int SetMasterHelpset(string masterHelpsetId, string applicationExe)
        {
            this.MasterHelpsetId = masterHelpsetId;
            return string.IsNullOrEmpty(masterHelpsetId) ? 0 : 1;
        }

        public int Count => this.documents.Count;

        public ICobriliDocument Item(int index) => this.documents[index];

        public ICobriliDocument OpenWithParam3(string documentId, string externalId, string applicationExe,
            string name1, string value1, string name2, string value2, string name3, string value3)
        {
            var document = new CobriliDocument(this, documentId);
            this.documents.Add(document);
            document.JumpToTopicWithMetaData(externalId, new[] { name1, value1, name2, value2, name3, value3 });
            return document;
        }

        /// <summary>
        /// Shows the topic in the viewer window and on the console.
        /// </summary>
        internal void Show(string text)
        {
            Console.WriteLine(text);
            Form current = this.window;
            if (current != null && !current.IsDisposed)
            {
                current.BeginInvoke((Action)(() => current.Text = text));
            }
            this.Title = text;
        }

        internal void Remove(CobriliDocument document)
        {
            this.documents.Remove(document);
        }

        private string Title { get; set; } = "Cobrili";

        private void ShowWindow()
        {
            var shown = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                this.window = new Form { Text = this.Title, Width = 640, Height = 200 };
                this.window.Load += (s, e) => shown.Set();
                System.Windows.Forms.Application.Run(this.window);
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            shown.WaitOne();
        }
    }

    public class CobriliDocument : ICobriliDocument
    {
        private readonly ApplicationClass application;

        internal CobriliDocument(ApplicationClass application, string id)
        {
            this.application = application;
            this.Id = id;
            this.IsOpen = 1;
        }

        public string Id { get; }

        public int IsOpen { get; private set; }

        public string Topic { get; private set; }

        public int JumpToTopic(string externalId)
        {
            return this.JumpToTopicWithMetaData(externalId, new string[0]);
        }

        /// <summary>
        /// Meta data come as name and value pairs, for example "helpsetid", "torneTecHelpMessages".
        /// </summary>
        public int JumpToTopicWithMetaData(string externalId, string[] metaData)
        {
            if (this.IsOpen == 0)
            {
                return 0;
            }

            this.Topic = externalId;
            var pairs = new List<string>();
            for (int i = 0; i + 1 < metaData.Length; i += 2)
            {
                pairs.Add(metaData[i] + "=" + metaData[i + 1]);
            }

            this.application.Show("Cobrili: topic '" + externalId + "' " + string.Join(" ", pairs));
            return 1;
        }

        public int JumpToTopicWithAnchorAndMetaData(string externalId, string applicationExe, string anchor, string[] metaData)
        {
            return this.JumpToTopicWithMetaData(externalId + "#" + anchor, metaData);
        }

        public void Close()
        {
            this.IsOpen = 0;
            this.application.Remove(this);
            this.application.Show("Cobrili: closed '" + this.Topic + "'");
        }
    }
}
