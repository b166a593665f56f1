/*
 * Runs a diagnostic test screen. While the view is shown it subscribes to each precondition's
 * datapoint and to the test-ended event, and recomputes whether all preconditions hold as values
 * arrive, going to the preconditions page when they stop holding. Quitting sends a quit command to
 * the module, waits on a worker thread for the test-ended signal, then hides the progress dialog
 * and goes back. The subscriptions made in OnViewWillAppear are undone in OnViewWillDisappear, so
 * the two must stay paired.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Views;
using Torlalor.Mobile.Model;
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Torlalor.Mobile.ViewModel
{
  public class DiagnosticTestViewModel : TorlalorViewModel
  {
    public DiagnosticTestViewModel(IDialogService dialog, IGxService gxService, ILogService log, IModuleService moduleService, IProgressDialogService progressDialog)
    {
      Dialog = dialog;
      GxService = gxService;
      Log = log;
      ModuleService = moduleService;
      ProgressDialog = progressDialog;
      // Starts unsignaled, so OnQuitTest blocks until a real TestEnded arrives; each Set releases
      // one wait and then resets.
      testEndedEvent = new AutoResetEvent(false);
    }

    public IDialogService Dialog { get; private set; }

    public IGxService GxService { get; private set; }

    public ILogService Log { get; private set; }

    public IModuleService ModuleService { get; private set; }

    public IProgressDialogService ProgressDialog { get; private set; }

    public DiagnosticTest Test { get; set; }

    public string Vin { get { return ModuleService.Vin; } }

    public bool PreconditionsSatisfied
    {
      get { return preconditionsSatisfied; }
      // Set returns true only when the value actually changes, so repeated false results do not
      // navigate again.
      set { if(Set(ref preconditionsSatisfied, value)) OnPreconditionsStatusChanged(preconditionsSatisfied); }
    }

    public RelayCommand QuitTestCommand { get { return quitTestCommand ?? (quitTestCommand = new RelayCommand(async () =>
    {
      Log.WriteLine("DiagnosticTestViewModel.QuitTestCommand.Execute");
      await OnQuitTest();
    },
    () =>
    {
      Log.WriteLine("DiagnosticTestViewModel.QuitTestCommand.CanExecute GxService.TestRunning=" + GxService.TestRunning.ToString());
      return GxService.TestRunning;
    
    })); } }

    protected virtual void OnPreconditionsStatusChanged(bool satisfied)
    {
      if (!satisfied)
      {
        NavigationService.NavigateTo("PreconditionsPageKey", Test);
      }
    }

    protected override void OnViewWillAppear()
    {
      base.OnViewWillAppear();
      // The backing field starts false, so an initial false causes no navigation here;
      // OnViewDidAppear handles that case by quitting instead.
      PreconditionsSatisfied = Test.Preconditions.All(o => o.Satisfied);
      GxService.TestEnded += GxService_TestEnded;
      Test.XvdsModule.DatapointReceived += XvdsModule_DatapointReceived;
      IList<IXvdsDatapoint> datapoints = Test.Preconditions.Select(o => o.Datapoint).ToList();
      Test.XvdsModule.SubscribeDatapoints(datapoints);
    }

    protected override void OnViewDidAppear()
    {
      base.OnViewDidAppear();
      Log.WriteLine("DiagnosticTestViewModel.OnViewDidAppear");
      if(!PreconditionsSatisfied)
      {
        Log.WriteLine("DiagnosticTestViewModel.OnViewDidAppear preconditions not satisfied. Calling QuitTestCommand");
        QuitTestCommand.Execute(null);
      }
    }

    protected override void OnViewWillDisappear()
    {
      base.OnViewWillDisappear();
      GxService.TestEnded -= GxService_TestEnded;
      Test.XvdsModule.DatapointReceived -= XvdsModule_DatapointReceived;
      // Rebuilds the same datapoint list used when subscribing, so exactly those subscriptions are
      // removed.
      IList<IXvdsDatapoint> datapoints = Test.Preconditions.Select(o => o.Datapoint).ToList();
      Test.XvdsModule.UnsubscribeDatapoints(datapoints);
    }

    protected virtual async Task OnQuitTest()
    {
      ProgressDialog.Show(Strings.EndingTest);
      await Task.Run(() =>
      {
        // The "d" format writes the enum as its integer value rather than its name.
        string command = string.Format("{0:d}", GxTestCommand.QuitTestButtonClicked);
        Log.WriteLine(string.Format("DiagnosticTestViewModel.OnQuitTest sending message '{0}'", command));
        Test.XvdsModule.SendMessageResponse(0, command);
        int start = Environment.TickCount;
        // Waits with no timeout; running inside Task.Run keeps this off the UI thread.
        testEndedEvent.WaitOne();
        // Start was taken before the wait, so the pause only tops up to about one second after
        // sending. For example, if the test ended after 200 ms, this waits about 800 ms more;
        // after 1500 ms it skips the loop.
        while (Environment.TickCount - start < 1000)
        {
          Task.Delay(100).Wait();
        }
      });
      ProgressDialog.Hide();
      NavigationService.GoBack();
    }

    private void GxService_TestEnded(object sender, EventArgs e)
    {
      // Releases the worker blocked in OnQuitTest.
      testEndedEvent.Set();
    }

    private void XvdsModule_DatapointReceived(object sender, DatapointReceivedEventArgs e)
    {
      Log.WriteLine(string.Format("DiagnosticTestViewModel.DatapointReceived: {0}, Value='{1}'", e.Datapoint.LongDescription, e.Datapoint.Value));
      // Null for datapoints that match no precondition, which are then ignored; two preconditions
      // sharing an Id make SingleOrDefault throw.
      ConditionalValue precondition = Test.Preconditions.SingleOrDefault(o => o.Datapoint.Id == e.Datapoint.Id);
      if(precondition != null)
      {
        // Applied on the dispatcher because the setter can navigate.
        Dispatcher.Invoke(() =>
        {
          precondition.CurrentValue = e.Datapoint.Value;
          PreconditionsSatisfied = Test.Preconditions.All(o => o.Satisfied);
        });
      }
    }

    private List<ConditionalValue> preconditions = new List<ConditionalValue>();
    private RelayCommand quitTestCommand;
    private bool preconditionsSatisfied;
    private AutoResetEvent testEndedEvent;
  }
}
