/*
 * Connects FileRecord to the document services from DocumentServiceHelper for upload, replace,
 * download and delete. As an IFileProgress, it receives progress reports from those services and
 * forwards them to a progress dialog if one is set. FileRecord sets the dialog before each
 * transfer, and each transfer sets the range from the record's compressed size. Delete failures
 * are shown in an error box and turned into false.
 */
using System;
using XSharp;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix;
using VO;
using XSharp.RT;
using System.ServiceModel;
using Frontend.Infrastructure.Documents;

namespace Torvoza.Galtenix.Classes
{
    public class FileServiceManager : IFileProgress
    {
        protected ProgressBarDialog oProgressDialog;
        protected Project oProject;

        public virtual ProgressBarDialog ProgressDialog
        {
            set
            {
                this.oProgressDialog = value;
            }
        }

        public virtual int ProgressPosition
        {
            set
            {
                int nPosition = value;
                // Without a dialog, position updates are dropped, so the services can report
                // progress whether or not a dialog was set.
                if (XSharp.RT.Functions.Empty((__Usual)this.oProgressDialog))
                {
                    return;
                }

                this.oProgressDialog.Position = nPosition;
            }
        }

        public virtual VO.Range ProgressRange
        {
            set
            {
                VO.Range aRange = value;
                if (XSharp.RT.Functions.Empty((__Usual)this.oProgressDialog))
                {
                    return;
                }

                this.oProgressDialog.Range = aRange;
            }
        }

        // Methods
        public virtual void ShowError()
        {
        }

        public virtual bool DeleteFile(FileRecord oFileRecord)
        {
            // An ID of 0 or below is rejected and logged without contacting the service.
            if (oFileRecord.ID <= 0)
            {
                Library_XSharp.Functions.DebugOutput(new __Usual[1] { (__Usual)("ERROR: No file selected - id: " + Convert.ToString(oFileRecord.ID)) });
                return false;
            }

            var deleteService = DocumentServiceHelper.GetDeleteService();

            try
            {
                // The more specific WCF exceptions are caught before CommunicationException, from
                // which FaultException and ProtocolException derive, so each gets its own message.
                // Any other exception falls through to the generic handler.
                deleteService.Delete(oFileRecord.ID);
                return true;
            }
            catch (TimeoutException)
            {
                // Handle the timeout exception.
                ReportError(Languages.Language.GetLang("LANG_COULD_NOT_CONNECT_FOR_FILE_DELETE"));
                return false;
            }
            catch (FaultException)
            {
                ReportError(string.Format(Languages.Language.GetLang("LANG_ERROR_DELETING_FILE"), oFileRecord.Name));
                return false;
            }
            catch (ProtocolException protocolException)
            {
                // Handle the protocol exception.
                ReportError(string.Format(Languages.Language.GetLang("LANG_UNKNOWN_ERROR_OCCURRED"), protocolException.Message));
                return false;
            }
            catch (CommunicationException commException)
            {
                // Handle the communication exception.
                ReportError(string.Format(Languages.Language.GetLang("LANG_UNKNOWN_ERROR_OCCURRED"), commException.Message));
                return false;
            }
            catch (Exception ex)
            {
                // Handle the generic exception.
                ReportError(string.Format(Languages.Language.GetLang("LANG_UNKNOWN_ERROR_OCCURRED"), ex.Message));
                return false;
            }
        }

        public virtual void ProgressChanged(int nProgress)
        {
            ProgressPosition = nProgress;
        }

        public virtual bool DownloadFile(string cSaveAsFileName, FileRecord oFileRecord)
        {
            // The range runs from 0 to the compressed size loaded for the record. The manager
            // passes itself as the progress sink, so the service's ProgressChanged calls move the
            // bar within that range.
            ProgressRange = new VO.Range(0, oFileRecord.CompressedSize);
            return DocumentServiceHelper.GetDownloadService().Download(oFileRecord.ID, cSaveAsFileName, this);
        }

        public FileServiceManager(Project oProject)
        {
            this.oProject = oProject;
        }

        public virtual void ReportError(string cMsg)
        {
            new InfoBox(new __Usual[]
            {
                __Usual._NIL,
                (XSharp.__Usual) Languages.Language.GetLang("LANG_ERROR"),
                (__Usual) cMsg
            }).Show(new __Usual[0]);
        }

        public virtual void ReportError(string cMsg, string cDetails)
        {
            new InfoBox(new __Usual[]
            {
                __Usual._NIL,
                (__Usual) Languages.Language.GetLang("LANG_ERROR"),
                (__Usual) (cMsg + "\r\n" + cDetails)
            }).Show(new __Usual[0]);
        }

        /// <summary>
        /// Lets a service set a maximum other than the compressed size.
        /// </summary>
        public virtual void SetProgressRange(int nMax)
        {
            ProgressRange = new VO.Range(0, nMax);
        }

        public virtual int UploadFile(string cUploadFilePath, FileRecord oFileRecord)
        {
            ProgressRange = new VO.Range(0, oFileRecord.CompressedSize);

            var id = DocumentServiceHelper.Upload(oFileRecord.ID, oFileRecord.Name, oFileRecord.FileTable, cUploadFilePath, this);

            // A non-positive id from the service leaves the record's ID unchanged. A new record
            // therefore returns 0, and an existing record returns its old ID.
            if (id > 0)
            {
                oFileRecord.SetFileRecordID(id);
            }
            return oFileRecord.ID;
        }

        public virtual int ReplaceFile(string cUploadFilePath, FileRecord oFileRecord)
        {
            ProgressRange = new VO.Range(0, oFileRecord.CompressedSize);

            // The service's id is returned unchanged. FileRecord raises the revision only when
            // this value is positive.
            return DocumentServiceHelper.Replace(oFileRecord.ID, oFileRecord.Name, oFileRecord.FileTable, cUploadFilePath, this);
        }
    }
}
