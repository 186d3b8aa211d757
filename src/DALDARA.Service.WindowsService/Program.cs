using System.ServiceProcess;

namespace DALDARA.Service.WindowsService
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        private static void Main()
        {
            var ServicesToRun = new ServiceBase[]
            {
                new DALDARAService()
            };

            // Hands control to the service control manager and blocks until every listed service
            // stops.
            ServiceBase.Run(ServicesToRun);
        }
    }
}
