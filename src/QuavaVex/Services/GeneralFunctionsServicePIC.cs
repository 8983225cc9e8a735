namespace QuavaVex.Services
{
    using QuavaVex.Services.DAO;
    using QuavaVex.Utils;

    public class GeneralFunctionsServicePIC
    {
        private readonly SafeFileHandleDAO DAO;

        public GeneralFunctionsServicePIC(SafeFileHandleDAO DAO)
        {
            this.DAO = DAO;
        }

        /// <summary>
        /// Queues the command that makes the device keep all its current settings in its flash.
        /// </summary>
        public void SaveAllSettings()
        {
            DAO.queue.Enqueue(() =>
            {
                var reply = DAO.SendDataWithReturn(GeneralFunctionsUtilPIC.SaveAllSettingsDataPackage(), 0);
                if (reply[0] != (int)CommunicationResult.Acknowledge)
                {
                    ErrorInformer.AddErrorMessage("Saving the settings on the device was refused");
                }
            });
        }
    }
}
