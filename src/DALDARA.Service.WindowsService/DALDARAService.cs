using System;
using DALDARA.Service.Library;
using System.ComponentModel;
using System.Configuration;
using System.ServiceProcess;

namespace DALDARA.Service.WindowsService
{
    public class DALDARAService : ServiceBase
    {
        private Library.Service _service;

        private IContainer components = null;

        public DALDARAService()
        {
            InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {
	        int port;
			// A missing servicePort setting, or one that is not an integer, falls back to port
			// 16666.
			if(!Int32.TryParse(ConfigurationManager.AppSettings.Get("servicePort"), out port))
				port = 16666;
			_service = new Library.Service(port);
            _service.Start();
        }

        protected override void OnStop()
        {
	        _service.Stop();
			// Dropping the reference means a later OnStart builds a fresh listener instead of
			// reusing the stopped one.
			_service = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ServiceName = "Service1";
        }
    }
}
