/*
 * Holds a folder's name and the name of its parent as two plain string properties with no checks;
 * a new instance starts with both values null.
 */
using System.Xml.Serialization;
using System.Windows.Forms;

namespace QuadeRio
{
    public class FolderInfoClass
    {
        private string v_sFolderName;
        private string V_strParent;

        public FolderInfoClass()
        {

        }

        public string FolderName
        {
            get { return v_sFolderName; }
            set { v_sFolderName = value; }
        }

        public string Parent
        {
            get { return V_strParent; }
            set { V_strParent = value; }
        }

    }
}
