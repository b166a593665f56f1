using System;
using System.Collections.Generic;
using CommonServiceLocator;
using GalaSoft.MvvmLight.Ioc;

namespace Torlalor.Mobile.ViewModel
{
	/// <summary>
	/// Lets ServiceLocator resolve from SimpleIoc, which in MvvmLightLibsStd10 is not itself an
	/// IServiceLocator.
	/// </summary>
	internal class SimpleIocServiceLocator : ServiceLocatorImplBase
	{
		private readonly SimpleIoc ioc;

		public SimpleIocServiceLocator(SimpleIoc ioc)
		{
			this.ioc = ioc;
		}

		protected override object DoGetInstance(Type serviceType, string key)
		{
			return ioc.GetInstance(serviceType, key);
		}

		protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
		{
			return ioc.GetAllInstances(serviceType);
		}
	}
}
