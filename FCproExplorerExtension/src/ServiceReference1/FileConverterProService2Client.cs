#pragma warning disable 1591

namespace FCproExplorerExtension.ServiceReference1 {
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class FileConverterProService2Client : System.ServiceModel.ClientBase<IFileConverterProService2>, IFileConverterProService2 {
        
        public FileConverterProService2Client() {
        }
        
        public FileConverterProService2Client(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public FileConverterProService2Client(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public FileConverterProService2Client(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public FileConverterProService2Client(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public FCproExplorerExtension.ServiceReference1.JobResult UploadJob(string ext, byte[] data) {
            return base.Channel.UploadJob(ext, data);
        }
        
        public string Auth(string userName, string password) {
            return base.Channel.Auth(userName, password);
        }
        
        public FCproExplorerExtension.ServiceReference1.JobResult UploadJobEx(string ext, string settingsName, int maxPage, byte[] data) {
            return base.Channel.UploadJobEx(ext, settingsName, maxPage, data);
        }
        
        public FCproExplorerExtension.ServiceReference1.JobResult UploadJobEx2(string ext, string settingsName, int maxPage, string outExts, byte[] data) {
            return base.Channel.UploadJobEx2(ext, settingsName, maxPage, outExts, data);
        }
        
        public FCproExplorerExtension.ServiceReference1.JobResult UploadJobEx3(string ext, string settingsName, int maxPage, string outExts, string label, byte[] data) {
            return base.Channel.UploadJobEx3(ext, settingsName, maxPage, outExts, label, data);
        }
        
        public FCproExplorerExtension.ServiceReference1.JobResult UploadJobEx4(string ext, string settingsName, int maxPage, string outExts, string label, byte[] data) {
            return base.Channel.UploadJobEx4(ext, settingsName, maxPage, outExts, label, data);
        }
        
        public FCproExplorerExtension.ServiceReference1.JobResult UploadJobEx5(string ext, string settingsName, int maxPage, string outExts, string label, int priority, byte[] data) {
            return base.Channel.UploadJobEx5(ext, settingsName, maxPage, outExts, label, priority, data);
        }
        
        public FCproExplorerExtension.ServiceReference1.JobResult UploadJobEx7(string ext, string settingsName, int maxPage, string outExts, string label, bool returnPDF, byte[] data) {
            return base.Channel.UploadJobEx7(ext, settingsName, maxPage, outExts, label, returnPDF, data);
        }
        
        public int GetNrOfPages(string jobID) {
            return base.Channel.GetNrOfPages(jobID);
        }
        
        public int GetStatus(string jobID) {
            return base.Channel.GetStatus(jobID);
        }
        
        public FCproExplorerExtension.ServiceReference1.JobResult GetJob(string jobID) {
            return base.Channel.GetJob(jobID);
        }
        
        public FCproExplorerExtension.ServiceReference1.JobResult[] GetOwnJobs(int status) {
            return base.Channel.GetOwnJobs(status);
        }
        
        public FCproExplorerExtension.ServiceReference1.JobResult[] GetAllJobs(int status) {
            return base.Channel.GetAllJobs(status);
        }
        
        public int GetResultCount(string jobID) {
            return base.Channel.GetResultCount(jobID);
        }
        
        public string GetResultExt(string jobID, int index) {
            return base.Channel.GetResultExt(jobID, index);
        }
        
        public string GetResultMimeType(string jobID, int index) {
            return base.Channel.GetResultMimeType(jobID, index);
        }
        
        public byte[] DownloadResult(string jobID, int index, bool removeFile) {
            return base.Channel.DownloadResult(jobID, index, removeFile);
        }
        
        public byte[] DownloadResultByLabel(string jobID, string label, bool removeFile) {
            return base.Channel.DownloadResultByLabel(jobID, label, removeFile);
        }
        
        public void RemoveJob(string jobID) {
            base.Channel.RemoveJob(jobID);
        }
        
        public FCproExplorerExtension.ServiceReference1.EngineSettings[] GetSettingsCollection() {
            return base.Channel.GetSettingsCollection();
        }
        
        public FCproExplorerExtension.ServiceReference1.EngineSettings2[] GetSettingsCollection2() {
            return base.Channel.GetSettingsCollection2();
        }
        
        public int GetAvailablePages() {
            return base.Channel.GetAvailablePages();
        }
        
        public int GetNrOfPagesInQueue() {
            return base.Channel.GetNrOfPagesInQueue();
        }
        
        public int GetNrOfDocumentsInQueue() {
            return base.Channel.GetNrOfDocumentsInQueue();
        }
        
        public int GetAvgSecPerPage() {
            return base.Channel.GetAvgSecPerPage();
        }
        
        public string CancelJob(string jobID) {
            return base.Channel.CancelJob(jobID);
        }
        
        public string GetServerVersion() {
            return base.Channel.GetServerVersion();
        }
        
        public int GetServerHash() {
            return base.Channel.GetServerHash();
        }
        
        public int DeleteAllJobs() {
            return base.Channel.DeleteAllJobs();
        }
        
        public FCproExplorerExtension.ServiceReference1.JobEnum EnumJobs(FCproExplorerExtension.ServiceReference1.JobEnumFilter filter) {
            return base.Channel.EnumJobs(filter);
        }
        
        public FCproExplorerExtension.ServiceReference1.JobResult[] EnumJobsGetPage(int enumID, int pageIndex) {
            return base.Channel.EnumJobsGetPage(enumID, pageIndex);
        }
        
        public int DeleteJobs(int days) {
            return base.Channel.DeleteJobs(days);
        }
        
        public string[] EnumProfiles() {
            return base.Channel.EnumProfiles();
        }
        
        public byte[] DownloadProfile(string profileName) {
            return base.Channel.DownloadProfile(profileName);
        }
        
        public void UploadProfile(string profileName, byte[] data) {
            base.Channel.UploadProfile(profileName, data);
        }
        
        public bool DeleteProfile(string profileName) {
            return base.Channel.DeleteProfile(profileName);
        }
        
        public string[] EnumPdfExportSettings() {
            return base.Channel.EnumPdfExportSettings();
        }
        
        public byte[] DownloadPdfExportSettings(string profileName) {
            return base.Channel.DownloadPdfExportSettings(profileName);
        }
        
        public void UploadPdfExportSettings(string profileName, byte[] data) {
            base.Channel.UploadPdfExportSettings(profileName, data);
        }
        
        public bool DeletePdfExportSettings(string profileName) {
            return base.Channel.DeletePdfExportSettings(profileName);
        }
        
        public FCproExplorerExtension.ServiceReference1.JobResult UploadJobEx8(string ext, string settingsName, string gfiName, int maxPage, string outExts, string label, int priority, byte[] data) {
            return base.Channel.UploadJobEx8(ext, settingsName, gfiName, maxPage, outExts, label, priority, data);
        }
    }
}

#pragma warning restore 1591
