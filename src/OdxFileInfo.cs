/*
 * Decides whether a file on disk is an ODX document and reads its model version and category from
 * the start of the file. The constructor first replaces the given path with the matching path as
 * listed by the file system, then calls GetInfoFromFile, which sets IsOdxFile, OdxVersion,
 * Category and LastError. Read failures are caught and recorded in LastError, leaving IsOdxFile
 * false. Callers check IsOdxFile and then HasSupportedOdxVersion.
 */
using System;
using System.IO;

namespace Vector.ODXStudio.ProjectModel
{
    /// <summary>
    ///     Summary description for OdxFileInfo.
    /// </summary>
    public class OdxFileInfo
    {
        /// <summary>
        /// Category chosen from the first root element tag found in the file; None means no tag has
        /// been found yet.
        /// </summary>
        public enum OdxCategory
        {
            None,
            DiagLayerContainer,
            EcuConfig,
            FunctionDictionary,
            MultipleEcuJob,
            VehicleInfo,
            Flash,
            ComparamSpec,
            ComparamSubset
        };

        public const string OdxCategoryOdx = "ODX";
        public const string OdxCategoryOdxD = "ODX-D";
        public const string OdxCategoryOdxE = "ODX-E";
        public const string OdxCategoryOdxFd = "ODX-FD";
        public const string OdxCategoryOdxM = "ODX-M";
        public const string OdxCategoryOdxV = "ODX-V";
        public const string OdxCategoryOdxF = "ODX-F";
        public const string OdxCategoryOdxC = "ODX-C";
        public const string OdxCategoryOdxCs = "ODX-CS";

        public OdxFileInfo(string file)
        {
            IsOdxFile = false;
            LastError = String.Empty;

            string capitalizedFile;
            // Falls back to the path as given when the lookup fails or finds nothing, for example
            // for a missing file, so the read below reports the error.
            File = GetCapitalizedFileName(file, out capitalizedFile) ? capitalizedFile : file;

            GetInfoFromFile();
        }

        public string File { get; set; }


        public bool IsOdxFile { get; set; }


        public string OdxVersion { get; set; }


        public OdxCategory Category { get; set; }


        public string LastError { get; set; }


        /// <summary>
        /// Check if ODX version is "2.2.0" that is supported by the model
        /// </summary>
        public bool HasSupportedOdxVersion()
        {
            // An exact string match, so a file whose version was never read (OdxVersion null)
            // gives false.
            return OdxVersion == "2.2.0";
        }

        private void GetInfoFromFile()
        {
            // One buffer serves both for reading chunks of the file and, further down, for copying
            // out the version text.
            var cBuffer = new char[1000];
            try
            {
                // check file if it is an ODX file
                using (var file = new StreamReader(File))
                {
                    // Only these first 1000 characters are searched for the ODX tag and
                    // MODEL-VERSION. If the file is shorter, the unread tail of the buffer stays
                    // as '\0' characters, which the searches simply do not match.
                    int nChars = file.Read(cBuffer, 0, 1000);
                    var sBuffer = new string(cBuffer);

                    // get odx version
                    int nStart = sBuffer.IndexOf("<ODX ", StringComparison.InvariantCulture);
                    if (nStart < 0)
                    {
                        IsOdxFile = false;
                        LastError = String.Format("{0} is not a valid ODX file. ODX Tag not found", File);
                        return;
                    }

                    // The search covers the whole buffer, not just the text after the ODX tag, and
                    // needs the leading space.
                    nStart = sBuffer.IndexOf(" MODEL-VERSION", StringComparison.InvariantCulture);
                    if (nStart <= 0)
                    {
                        IsOdxFile = false;
                        LastError = String.Format(
                            "{0} is not a valid ODX file. MODEL-VERSION attribute not found", File);
                        return;
                    }
                    // The version is the text between the next two double quotes. For `
                    // MODEL-VERSION="2.2.0"`, nStart lands on '2' and nEnd on the closing quote,
                    // giving length 5. With no quote at all, IndexOf returns -1, so nStart becomes
                    // 0, which the check below rejects.
                    nStart = sBuffer.IndexOf('"', nStart) + 1;
                    int nEnd = sBuffer.IndexOf('"', nStart);
                    if (nStart == 0 || nEnd <= nStart)
                    {
                        IsOdxFile = false;
                        LastError = String.Format("{0} is not a valid ODX file. No valid MODEL-VERSION", File);
                        return;
                    }

                    // The version is copied to the front of cBuffer. The string built from all
                    // 1000 characters is then cut back to the version length, leaving "2.2.0".
                    sBuffer.CopyTo(nStart, cBuffer, 0, nEnd - nStart);
                    OdxVersion = new string(cBuffer);
                    OdxVersion = OdxVersion.Remove(nEnd - nStart);

                    // get odx category
                    Category = OdxCategory.None;
                    // Tags are tested in this fixed order and the first one present wins. Each
                    // test is a prefix match, so "<FLASH" also matches longer tag names that begin
                    // with it.
                    while (Category == OdxCategory.None)
                    {
                        if (sBuffer.Contains("<DIAG-LAYER-CONTAINER"))
                        {
                            Category = OdxCategory.DiagLayerContainer;
                        }
                        else if (sBuffer.Contains("<ECU-CONFIG"))
                        {
                            Category = OdxCategory.EcuConfig;
                        }
                        else if (sBuffer.Contains("<FUNCTION-DICTIONARY"))
                        {
                            Category = OdxCategory.FunctionDictionary;
                        }
                        else if (sBuffer.Contains("<FLASH"))
                        {
                            Category = OdxCategory.Flash;
                        }
                        else if (sBuffer.Contains("<VEHICLE-INFO-SPEC"))
                        {
                            Category = OdxCategory.VehicleInfo;
                        }
                        else if (sBuffer.Contains("<MULTIPLE-ECU-JOB-SPEC"))
                        {
                            Category = OdxCategory.MultipleEcuJob;
                        }
                        else if (sBuffer.Contains("<COMPARAM-SPEC"))
                        {
                            Category = OdxCategory.ComparamSpec;
                        }
                        else if (sBuffer.Contains("<COMPARAM-SUBSET"))
                        {
                            Category = OdxCategory.ComparamSubset;
                        }
                        else
                        {
                            // A read shorter than a full chunk means the end of the file was
                            // reached without any category tag.
                            if (nChars != 1000)
                            {
                                IsOdxFile = false;
                                LastError = String.Format(
                                    "{0} is not a valid ODX file. CATEGORY tag nor found.", File);
                                return;
                            }
                            // Only the last 50 characters of the previous text are kept, so a tag
                            // split across two chunks is still found in the joined text.
                            nChars = file.Read(cBuffer, 0, 1000);
                            sBuffer = sBuffer.Remove(0, sBuffer.Length - 50);
                            sBuffer += new string(cBuffer);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                IsOdxFile = false;
                LastError = String.Format("Could not read file {0}\n{1}", File, ex.Message);
                return;
            }

            // Reached only once a category has been found.
            IsOdxFile = true;
        }

        /// <summary>
        /// Finds the file's name as the file system lists it by searching its directory with the
        /// file name as the pattern. It returns true only if a match is found, and false on any
        /// exception or when the path has no directory part.
        /// </summary>
        private static bool GetCapitalizedFileName(string fullFileName, out string capitalizedFullFileName)
        {
            capitalizedFullFileName = String.Empty;
            try
            {
                var fileDir = Path.GetDirectoryName(fullFileName);
                if (fileDir == null)
                {
                    return false;
                }
                var fileName = Path.GetFileName(fullFileName);
                string[] fileList = Directory.GetFiles(fileDir, fileName);
                if (fileList.Length > 0)
                {
                    capitalizedFullFileName = fileList[0];
                }
            }
            catch
            {
                return false;
            }

            return !String.IsNullOrEmpty(capitalizedFullFileName);
        }
    }
}
