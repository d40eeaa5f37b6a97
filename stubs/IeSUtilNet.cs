// Stand-in for IeSUtilNet, the maker's utility library (not to be had here):
// only CpHelp, which opens a help file beside the program at a topic.
using System;
using System.IO;
using System.Windows.Forms;

namespace IeSUtilNet
{
    public class CpHelp
    {
        private readonly Form owner;

        public CpHelp(Form owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Opens helpFile, looked for beside the program, at topicId: 0, or negative when the file is not there.
        /// </summary>
        public int ShowHelp(string helpFile, string topicId)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, helpFile);
            if (!File.Exists(path))
                return -1;

            Help.ShowHelp(owner, path, HelpNavigator.TopicId, topicId);
            return 0;
        }
    }
}
