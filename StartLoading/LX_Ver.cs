/*
 * Holds a three-part major.minor.build version as a mutable value type. It compares two versions
 * part by part, with the major part deciding first, and converts to and from dotted strings and
 * FileVersionInfo file-version parts. When all three parts match, both IsNewThan and IsOldThan
 * return false, so only IsEqual reports that case.
 */
using System;

namespace StartLoading
{
    public struct LX_Ver
    {
        int _FileBuildPart;
        int _FileMajorPart;
        int _FileMinorPart;

        public LX_Ver(int major, int minor, int build)
        {
            _FileMajorPart = major;
            _FileMinorPart = minor;
            _FileBuildPart = build;
        }
        #region public properties

        public int FileBuildPart
        {
            get
            {
                return _FileBuildPart;
            }
            set
            {
                _FileBuildPart = value;
            }
        }

        public int FileMajorPart
        {
            get
            {
                return _FileMajorPart;
            }
            set
            {
                _FileMajorPart = value;
            }
        }


        public int FileMinorPart
        {
            get
            {
                return _FileMinorPart;
            }
            set
            {
                _FileMinorPart = value;
            }
        }
       
        #endregion

        #region public methods

        /// <summary>
        /// The build part decides only when major and minor both match. For example, 2.0.1 against
        /// 1.9.9 returns true at the major step without looking further, and 1.3.0 against 1.2.7
        /// returns true at the minor step.
        /// </summary>
        public bool IsNewThan(LX_Ver ver)
        {
            if (_FileMajorPart == ver.FileMajorPart)
            {
                if (_FileMinorPart == ver.FileMinorPart)
                    return _FileBuildPart > ver._FileBuildPart;
                else
                    return _FileMinorPart > ver._FileMinorPart;
            }
            else
                return _FileMajorPart > ver.FileMajorPart;

        }

        /// <summary>
        /// Mirrors IsNewThan with the comparisons reversed, so IsEqual or IsOldThan together mean
        /// "not newer".
        /// </summary>
        public bool IsOldThan(LX_Ver ver)
        {
            if (_FileMajorPart == ver.FileMajorPart)
            {
                if (_FileMinorPart == ver.FileMinorPart)
                    return _FileBuildPart < ver._FileBuildPart;
                else
                    return _FileMinorPart < ver._FileMinorPart;
            }
            else
                return _FileMajorPart < ver.FileMajorPart;

        }

        public bool IsEqual(LX_Ver ver)
        {
            return (_FileMajorPart == ver.FileMajorPart &&
                _FileMinorPart == ver.FileMinorPart &&
                _FileBuildPart == ver.FileBuildPart);

        }

        /// <summary>
        /// Expects at least three dot-separated integers: "1.2.3" gives major 1, minor 2 and build
        /// 3, and any fourth part is ignored. With fewer than three parts the indexing throws, and
        /// non-numeric text makes int.Parse throw.
        /// </summary>
        public static LX_Ver Parse(string verstr)
        {
            string[] strvers = verstr.Split(new char[]{'.'});
            return new LX_Ver(int.Parse(strvers[0]), 
                int.Parse(strvers[1]),
                int.Parse(strvers[2]));
        }

        /// <summary>
        /// Uses the file-version parts, not the product-version parts, and drops the private part.
        /// </summary>
        public static LX_Ver TransFVtoLV(System.Diagnostics.FileVersionInfo fv)
        {
            return new LX_Ver(fv.FileMajorPart, fv.FileMinorPart, fv.FileBuildPart);
        }

        public override string ToString()
        {
            return (FileMajorPart.ToString() + "." +
                FileMinorPart.ToString() + "." +
                FileBuildPart.ToString());
        }

        #endregion
    }
}
