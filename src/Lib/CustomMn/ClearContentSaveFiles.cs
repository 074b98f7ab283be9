using System;
using System.Windows.Forms;
using System.IO;

namespace QuateVik.Lib.CustomMn
{
    /// <summary>
    /// Clear save data files for Activeslab and Acad
    /// </summary>
    public class ClearContentSaveFiles : AcadAppFolder
    {
        /// <summary>
        /// Clear save data files for Activeslab and Acad
        /// </summary>
        public ClearContentSaveFiles( bool clearLic )
        {
            // Each file is emptied rather than deleted, so later reads find an empty file instead
            // of a missing one.
            ClearContent( SheetListMem );
            ClearContent( OneLayoutFt );
            ClearContent( GeneralSettings );
            ClearContent( LicenseFile );
            ClearContent( ActivateOffline );
            ClearContent( SheetListFile );

        }

        /// <summary>
        /// Missing files are skipped. A failure shows an error box and does not stop the remaining
        /// files from being cleared.
        /// </summary>
        private void ClearContent( string path )
        {
            try
            {
                if(File.Exists( path ))
                {
                    File.WriteAllText(path, string.Empty);
                }

            }
            catch(Exception ex)
            {
                MessageBox.Show( ex.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }
    }
}
