/*
 * A circular meter for the current step count, shown in green. It uses a 0 to 8000 range until
 * Owner is set, which replaces Max with the owner's step goal.
 */
using galratro.domain;

namespace galratro.application
{
	public class StepMeterViewModel : CircleMeterViewModel
	{
		User _owner;
		public User Owner {
			get{ return _owner; }
			set{ 
				_owner = value;
				this.Max = (float)_owner.doubleValue ("step_goal");
			}
		}

		protected override float _Value {
			get{ 
				// With no measurement the value reads as zero, which the base draw shows as an
				// empty meter.
				if (this.Value == null) {
					return base._Value;
				}
				return (float)this.Value.values [0];
			}
		}

		protected override string colorOfValue {
			get{
				return "#62bc06";
			}
		}

		protected override string Description {
			get{ 
				if (this.Owner == null) {
					return string.Empty;
				}
				return core.describeStep (Owner);
			}
		}

		public StepMeterViewModel(AppCore core) 
		{	
			this.core = core;
			this.ValueFormat = "N0";
			this.Min = 0;
			this.Max = 8000;
		}
	}
}
