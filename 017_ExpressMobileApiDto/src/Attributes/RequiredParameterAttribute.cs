/*
 * Data-free marker attribute for properties; code reading it by reflection can only test whether
 * it is present.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Express.MobileApi.Dto.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "Needed for Code Contract compatibility.")]
    public class RequiredParameterAttribute : Attribute
    {
    }
}
