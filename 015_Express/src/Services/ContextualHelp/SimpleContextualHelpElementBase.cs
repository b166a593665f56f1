/*
 * Abstract base for contextual help elements. Subclasses supply ProcessElement and StopElement,
 * while the base holds the presenter, the element's name and a completion check read from a
 * key-value store.
 */
using System.Threading.Tasks;
using Express.Interfaces;
using Serilog;

namespace Express.Services.ContextualHelp
{
    public abstract class SimpleContextualHelpElementBase
    {
        protected static readonly string ContextualHelpElementKey = "ContextualHelpElement";
        protected static readonly string ContextualHelpElementCompleted = "ContextualHelpElementCompleted";

        protected IKeyValueStoreService KeyValueStorageService;

        public SimpleContextualHelpElementBase(IContextualHelpPresenter contextualHelpPresenter, IKeyValueStoreService keyValueStorageService, ILogger logger, string name = null)
        {
            ContextualHelpPresenter = contextualHelpPresenter;
            // Without an explicit name the runtime type name is used, so renaming a subclass
            // changes its storage key.
            Name = name ?? GetType().Name;
            KeyValueStorageService = keyValueStorageService;
        }

        public abstract Task<ProcessElementResult> ProcessElement();

        public abstract void StopElement();

        public IContextualHelpPresenter ContextualHelpPresenter { get; }

        public virtual string Name { get; private set; }

        /// <summary>
        /// True only when the key "ContextualHelpElement" + Name holds exactly
        /// "ContextualHelpElementCompleted"; for example, Name "Intro" reads the key
        /// "ContextualHelpElementIntro". A missing key gives false.
        /// </summary>
        public bool Completed => KeyValueStorageService.TryGetValueForKey($"{ContextualHelpElementKey}{Name}", out var value) && value == ContextualHelpElementCompleted;

        public bool Visible { get; set; }

        public bool RequiresOrder { get; protected set; }
    }
}
