// Stand-in for MvvmCross.Presenters.Hints.MvxPresentationHint (MvvmCross 6.x): a request to change what is shown.
using System.Collections.Generic;
using MvvmCross.ViewModels;

namespace MvvmCross.Presenters.Hints
{
    public abstract class MvxPresentationHint
    {
        protected MvxPresentationHint()
        {
            Body = new MvxBundle();
        }

        public MvxBundle Body { get; private set; }
    }
}
