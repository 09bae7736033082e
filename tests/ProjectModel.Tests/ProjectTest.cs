using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Vector.ODXStudio.Config;
using Vector.ODXStudio.Helpers;
using Vector.ODXStudio.ProjectModel;

namespace ProjectModel.Tests
{
    /// <summary>
    /// The caller's extended file information in the tests: the short name the test sets, or none.
    /// </summary>
    public class ShortNameInfo : IExtendedOdxFileInfo
    {
        public string CategoryShortname { get; set; }

        public string Id { get; set; }

        public string LatestRevision { get; set; }

        public bool TryGetExtendedOdxFileInfo(OdxFileInfo odxFileInfo)
        {
            return CategoryShortname != null;
        }
    }

    /// <summary>
    /// Each test's own project in a new temporary folder, with a default folder "BaseVariants" for
    /// base variants, and ProjectApi and ProjectInfo pointed at it.
    /// </summary>
    public abstract class ProjectTest : IDisposable
    {
        #region Member

        protected readonly string mRoot = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        protected readonly ODXStudioProject mProject = new ODXStudioProject();
        protected readonly ShortNameInfo mExtendedInfo = new ShortNameInfo();
        protected readonly ProjectApi mApi;
        protected readonly ProjectInfo mInfo;

        /// <summary>
        /// The global events raised during the test: type and first value
        /// </summary>
        protected readonly List<Tuple<GlobalEventHook.EventType, object>> mEvents = new List<Tuple<GlobalEventHook.EventType, object>>();

        #endregion

        protected ProjectTest()
        {
            Directory.CreateDirectory(mRoot);
            AddGroup(mProject, ODXStudioProjectItemGroupType.DEFAULT_FOLDER, "Default Folders", "BaseVariants");
            mApi = ProjectApi.Instance(mProject, mRoot, mExtendedInfo);
            mInfo = ProjectInfo.Instance(mProject);
            mInfo.Reset();
            mInfo.SelectedFile = null;
            GlobalEventHook.Instance.GlobalEvent += OnGlobalEvent;
        }

        public void Dispose()
        {
            GlobalEventHook.Instance.GlobalEvent -= OnGlobalEvent;
            foreach (string file in Directory.GetFiles(mRoot, "*", SearchOption.AllDirectories))
            {
                File.SetAttributes(file, FileAttributes.Normal);
            }
            Directory.Delete(mRoot, true);
        }

        #region Helpers

        protected static ODXStudioProjectItemGroup AddGroup(ODXStudioProject project, ODXStudioProjectItemGroupType type, string name, params string[] locations)
        {
            var group = new ODXStudioProjectItemGroup { Type = type, Name = name };
            foreach (string location in locations)
            {
                group.ItemArrayList.Add(new ODXStudioProjectItemGroupItem { Location = location });
            }
            project.ProjectItemsArrayList.Add(group);
            return group;
        }

        /// <summary>
        /// The absolute path of a location, joined as on Windows.
        /// </summary>
        protected string Abs(string location)
        {
            return mRoot + @"\" + location;
        }

        protected void WriteFile(string location, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Abs(location)));
            File.WriteAllText(Abs(location), text);
        }

        protected static string OdxText(string categoryTag, string shortName)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<ODX MODEL-VERSION=\"2.2.0\">\n  <" + categoryTag +
                   " ID=\"ID_" + shortName + "\"><SHORT-NAME>" + shortName + "</SHORT-NAME></" + categoryTag + ">\n</ODX>\n";
        }

        /// <summary>
        /// The locations of the project's folder items, in order
        /// </summary>
        protected string[] Folders()
        {
            return mProject.ProjectItems.Where(group => group.Type == ODXStudioProjectItemGroupType.FOLDER).
                SelectMany(group => group.Item).Select(item => item.Location).ToArray();
        }

        /// <summary>
        /// Runs the call and answers every message box it shows; the texts shown are added to shown.
        /// </summary>
        protected static T Answer<T>(DialogResult answer, List<string> shown, Func<T> call)
        {
            FieldInfo text = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic).
                GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        shown.Add((string)text.GetValue(form));
                        form.DialogResult = answer;
                    }
                };
                timer.Start();
                return call();
            }
        }

        #endregion

        private void OnGlobalEvent(GlobalEventHook.EventType eventType, object value1, object value2)
        {
            mEvents.Add(Tuple.Create(eventType, value1));
        }
    }
}
