// Stand-in for MvvmCross.IoC.MvxTypeExtensions.ServiceTypeAndImplementationTypePair (MvvmCross 6.x).
using System;
using System.Collections.Generic;

namespace MvvmCross.IoC
{
    public class ServiceTypeAndImplementationTypePair
    {
        public ServiceTypeAndImplementationTypePair(List<Type> serviceTypes, Type implementationType)
        {
            ImplementationType = implementationType;
            ServiceTypes = serviceTypes;
        }

        public List<Type> ServiceTypes { get; }

        public Type ImplementationType { get; }
    }
}
