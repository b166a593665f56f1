/*
 * Carries a connection state plus the modules it concerns, given as none (null), as one module
 * wrapped in a new list, or as a supplied list.
 */
using System;
using System.Collections.Generic;
using Dorvodor.Xvds;

namespace Torlalor.Mobile.Model
{
	public class ConnectVehicleEventArgs : EventArgs
	{
	    public ConnectVehicleEventArgs(ConnectVehicleState state)
        {
            State = state;
			// State-only events carry no modules, so readers must allow for null.
			Modules = null;
        }

        public ConnectVehicleEventArgs(ConnectVehicleState state, IXvdsModule module)
        {
            State = state;
            Modules = new List<IXvdsModule> {module};
        }

        public ConnectVehicleEventArgs(ConnectVehicleState state, IList<IXvdsModule> modules)
        {
            State = state;
            Modules = modules;
        }

		public ConnectVehicleState State
		{
			get;
			private set;
		}

		/// <summary>
		/// The list of IXvdsModules whose vehicle communications changed
		/// </summary>
		public IList<IXvdsModule> Modules
		{
			get;
			private set;
		}

        public override string ToString()
        {
            // A null module list is shown as a count of 0, for example "Success, Modules: 0".
            return $"{State}, Modules: {Modules?.Count ?? 0}";
        }
    }
}
