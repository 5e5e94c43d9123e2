/*
 * Holds one task entry as three independent string properties: sender name, serial and subject.
 * None is validated, and each stays null until set.
 */
using System.Xml.Serialization;
using System.Windows.Forms;

namespace QuadeRio
{
    public class TasksClass
    {
        public TasksClass()
        {

        }
        private string v_strSenderName;
        private string v_strSerial;
        private string v_strSubject;


        public string SenderName
        {
            get { return v_strSenderName; }
            set { v_strSenderName = value; }
        }

        /// <summary>
        /// Serial is kept as text and is not parsed or checked for uniqueness here.
        /// </summary>
        public string Serial
        {
            get { return v_strSerial; }
            set { v_strSerial = value; }
        }

        public string Subject
        {
            get { return v_strSubject; }
            set { v_strSubject = value; }
        }
    }
}
