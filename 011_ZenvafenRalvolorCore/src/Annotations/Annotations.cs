using System;

namespace Zenvafen.Ralvolor.Core.Annotations
{
    public enum AssertionConditionType
    {
        /// <summary>
        /// The first member is pinned to 0, and the rest follow in order.
        /// </summary>
        IS_TRUE = 0, IS_FALSE, IS_NULL, IS_NOT_NULL
    }

    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Default is defined before its parts, which is valid because enum members may refer to
        /// each other in any order.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8
    }

    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = Itself,
        Itself = 1,
        Members = 2,
        WithMembers = Itself | Members
    }

    // Specifies what is considered to be accessing collections or dictionaries.
    [Flags]
    public enum CollectionAccessType
    {
        /// <summary>Method does not use or modifies content of the collection</summary>
        None = 0,
        /// <summary>Method only reads content of the collection, does not modifies it.</summary>
        Read = 1,
        /// <summary>Method can change content of the collection, but does not add new elements.</summary>
        ModifyExistingContent = 2,
        /// <summary>Method can add new elements to the collection.</summary>
        UpdatedContent = ModifyExistingContent | 4,
    }
}
