// Stand-in for MvvmCross.Presenters.MvxAttributeViewPresenter (MvvmCross 6.x): finds the view type of a view model,
// its presentation attribute, and runs that attribute type's show/close action.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Exceptions;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;

namespace MvvmCross.Presenters
{
    public abstract class MvxAttributeViewPresenter : MvxViewPresenter
    {
        private Dictionary<Type, MvxPresentationAttributeAction> _attributeTypesActionsDictionary;

        public Dictionary<Type, MvxPresentationAttributeAction> AttributeTypesToActionsDictionary
        {
            get
            {
                if (_attributeTypesActionsDictionary == null)
                {
                    _attributeTypesActionsDictionary = new Dictionary<Type, MvxPresentationAttributeAction>();
                    RegisterAttributeTypes();
                }

                return _attributeTypesActionsDictionary;
            }
        }

        public abstract void RegisterAttributeTypes();

        /// <summary>The view class that shows this view model type.</summary>
        protected abstract Type GetViewType(Type viewModelType);

        public abstract IMvxPresentationAttribute CreatePresentationAttribute(Type viewModelType, Type viewType);

        /// <summary>
        /// Here the attribute comes only from the view type or CreatePresentationAttribute;
        /// MvvmCross first asks a view model that implements IMvxOverridePresentationAttribute for
        /// one and uses it when it is not null.
        /// </summary>
        public virtual IMvxPresentationAttribute GetPresentationAttribute(MvxViewModelRequest request)
        {
            var viewType = GetViewType(request.ViewModelType);
            var attribute = viewType.GetCustomAttributes(typeof(IMvxPresentationAttribute), true).Cast<IMvxPresentationAttribute>().FirstOrDefault()
                            ?? CreatePresentationAttribute(request.ViewModelType, viewType);
            attribute.ViewType = viewType;
            attribute.ViewModelType ??= request.ViewModelType;
            return attribute;
        }

        protected MvxPresentationAttributeAction GetPresentationAttributeAction(MvxViewModelRequest request, out IMvxPresentationAttribute attribute)
        {
            attribute = GetPresentationAttribute(request);
            for (var type = attribute.GetType(); type != null; type = type.BaseType)
            {
                if (AttributeTypesToActionsDictionary.TryGetValue(type, out var action))
                    return action;
            }

            throw new KeyNotFoundException($"The type {attribute.GetType().Name} is not configured in the presenter dictionary");
        }

        public override Task<bool> Show(MvxViewModelRequest request)
        {
            var action = GetPresentationAttributeAction(request, out var attribute);
            if (action.ShowAction == null)
                throw new NullReferenceException($"attributeAction.ShowAction is null for attribute: {attribute.GetType().Name}");

            return action.ShowAction(attribute.ViewType, attribute, request);
        }

        public override Task<bool> Close(IMvxViewModel viewModel)
        {
            var action = GetPresentationAttributeAction(new MvxViewModelInstanceRequest(viewModel), out var attribute);
            if (action.CloseAction == null)
                throw new MvxException("CloseAction is null for attribute: {0}", attribute.GetType().Name);

            return action.CloseAction(viewModel, attribute);
        }

        public override async Task<bool> ChangePresentation(MvxPresentationHint hint)
        {
            if (await HandlePresentationChange(hint).ConfigureAwait(true))
                return true;

            if (hint is MvxClosePresentationHint closeHint)
                return await Close(closeHint.ViewModelToClose).ConfigureAwait(true);

            return false;
        }
    }
}
