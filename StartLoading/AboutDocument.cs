using System;
using System.Xml;

namespace StartLoading
{
    public class AboutDocument
    {
        LX_Ver _Version;
        public LX_Ver Version
        {
            get
            {
                return _Version;
            }
        }

        string _CopyRight;
        public string CopyRight
        {
            get
            {
                return _CopyRight;
            }
        }

        public AboutDocument(string filename)
        {
            this.Load(filename);
        }

        public void Load(string filename)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(filename);
            // A missing child element throws NullReferenceException, and the name match is
            // case-sensitive.
            _CopyRight = xmldoc.DocumentElement["CopyRight"].InnerText;
            _Version = LX_Ver.Parse(xmldoc.DocumentElement["Version"].InnerText);
        }
    }
}
