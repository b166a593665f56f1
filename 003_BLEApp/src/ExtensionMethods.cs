/*
 * Static helpers that turn raw Bluetooth LE payloads and UUID strings into app objects. The UUID
 * properties hold service and characteristic identifiers. ServiceName and CharacteristicName map a
 * 4-character short UUID or a full 36-character UUID to a readable name. The Decode methods read
 * GATT temperature and blood pressure payloads. The ToFora methods and ToWeightScaleRecord read
 * fixed byte positions of vendor frames, and ToWeightScaleRecord takes its time from
 * convertRxCmdToDateObj. ToDevice and ToBTDevice copy the address and identifier between Device
 * and BTDevice. No state is shared, and every method works only on its arguments.
 */
using System;
using System.Linq;
using System.Text;

namespace BLEApp
{
	public static class ExtensionMethods
	{
		/* Constant */

		const int HIDE_MSB_8BITS_OUT_OF_32BITS = 0x00FFFFFF;

		/// <summary>
		/// Keeps the low 8 bits of a value; used by convertNegativeByteToPositiveShort.
		/// </summary>
		const int HIDE_MSB_8BITS_OUT_OF_16BITS = 0x0000FF;

		/// <summary>
		/// Shift amounts that place a byte in the second or third octet of an assembled integer;
		/// the 8-bit shift also builds big-endian 16-bit values in ToWeightScaleRecord.
		/// </summary>
		const int SHIFT_LEFT_8BITS = 8;

		const int SHIFT_LEFT_16BITS = 16;

		/// <summary>
		/// Mask for the bit that getTwosComplimentOfNegativeMantissa treats as the sign of the
		/// 24-bit mantissa.
		/// </summary>
		const int GET_BIT24 = 0x00400000;

		/// <summary>
		/// Bit 0 of a flags byte: it marks Fahrenheit in DecodeToTemperature and is copied to Unit
		/// in DecodeToBloodPressure.
		/// </summary>
		const int FIRST_BIT_MASK = 0x01;

		/// <summary>
		/// Standard 16-bit SIG UUIDs expanded on the Bluetooth base UUID. Casing varies across
		/// these properties, but ServiceName and CharacteristicName lowercase their input, so
		/// either casing matches their tables.
		/// </summary>
		public static string DeviceInformationService {
			get { return "0000180a-0000-1000-8000-00805f9b34fb"; }
		}
		public static string BatteryService {
			get { return "0000180F-0000-1000-8000-00805F9B34FB"; }
		}

		public static string HTSService  {
			get { return "00001809-0000-1000-8000-00805F9B34FB"; }
		}

		public static string BloodPressureService  {
			get { return "00001810-0000-1000-8000-00805F9B34FB"; }
		}

		/// <summary>
		/// A vendor 128-bit UUID that is not on the base UUID; ServiceName maps its lowercase form
		/// to "FORA Service".
		/// </summary>
		public static string ForaService {
			get { return "00001523-1212-EFDE-1523-785FEABCD123"; }
		}

		public static string SystemIDCharacteristic {
			get { return "00002a23-0000-1000-8000-00805f9b34fb"; }
		}

		public static string ModelNumberCharacteristic {
			get { return "00002a24-0000-1000-8000-00805f9b34fb"; }
		}

		public static string SerialNumberCharacteristic	{
			get { return "00002a25-0000-1000-8000-00805f9b34fb"; }
		}

		public static string FirmwareRevisionCharacteristic {
			get { return "00002a26-0000-1000-8000-00805f9b34fb"; }
		}

		public static string HardwareRevisionCharacteristic {
			get { return "00002a27-0000-1000-8000-00805f9b34fb"; }
		}

		public static string SoftwareRevisionCharacteristic {
			get { return "00002a28-0000-1000-8000-00805f9b34fb"; }
		}

		public static string ManufacturerNameCharacteristic {
			get { return "00002a29-0000-1000-8000-00805f9b34fb"; }
		}

		public static string TemperatureMeasurementCharacteristic {
			get { return "00002a1c-0000-1000-8000-00805f9b34fb"; }
		}

		public static string BloodPressureMeasurementCharacteristic {
			get { return "00002A35-0000-1000-8000-00805f9b34fb"; }
		}

		public static string IntermediateCuffPressureCharacteristic {
			get { return "00002A36-0000-1000-8000-00805f9b34fb"; }
		}

		/// <summary>
		/// A vendor characteristic UUID paired with ForaService; CharacteristicName maps it to
		/// "ForaCharacteristic".
		/// </summary>
		public static string ForaCharacteristic {
			get { return "00001524-1212-EFDE-1523-785FEABCD123"; }
		}

		/* Methods */


		public static string ServiceName(string uuidString)
		{
			// Normalises the input to a lowercase 36-character UUID before the lookup. For
			// example, the short UUID "180D" becomes "0000180d-0000-1000-8000-00805f9b34fb", which
			// matches "Heart Rate".
			StringBuilder sb = new StringBuilder ();

			// Only lengths 4 and 36 are accepted: any other length throws ArgumentException, and a
			// null argument throws NullReferenceException when Length is read.
			if (uuidString.Length == 4) {
				sb.Append ("0000");
				sb.Append (uuidString.ToLower ());
				sb.Append ("-0000-1000-8000-00805f9b34fb");
			} else if (uuidString.Length == 36) {
				sb.Append (uuidString.ToLower ());
			} else {
				throw new ArgumentException ("guid format - length must be 36");
			}

			// Compares the normalised string exactly, so a well-formed UUID missing from the table
			// returns "Not Public Format" instead of throwing.
			switch (sb.ToString ()) {
			case "00001800-0000-1000-8000-00805f9b34fb":
				return "Generic Access";
			case "00001801-0000-1000-8000-00805f9b34fb":
				return "Generic Attribute";
			case "00001802-0000-1000-8000-00805f9b34fb":
				return "Immediate Alert";
			case "00001803-0000-1000-8000-00805f9b34fb":
				return "Link Loss";
			case "00001804-0000-1000-8000-00805f9b34fb":
				return "TX Power";
			case "00001805-0000-1000-8000-00805f9b34fb":
				return "Current Time Service";
			case "00001806-0000-1000-8000-00805f9b34fb":
				return "Reference Time Update Service";
			case "00001807-0000-1000-8000-00805f9b34fb":
				return "Next DST Change Service";
			case "00001808-0000-1000-8000-00805f9b34fb":
				return "Glucose";
			case "00001809-0000-1000-8000-00805f9b34fb":
				return "Health Thermometer";
			case "00001810-0000-1000-8000-00805f9b34fb":
				return "Blood Pressure";
			case "00001811-0000-1000-8000-00805f9b34fb":
				return "Alert Notification Service";
			case "00001812-0000-1000-8000-00805f9b34fb":
				return "Human Interface Device";
			case "00001813-0000-1000-8000-00805f9b34fb":
				return "Scan Parameters";
			case "00001814-0000-1000-8000-00805f9b34fb":
				return "Running Speed and Cadence";
			case "00001815-0000-1000-8000-00805f9b34fb":
				return "Automation IO";
			case "00001816-0000-1000-8000-00805f9b34fb":
				return "Cycling Speed and Cadence";
			case "00001818-0000-1000-8000-00805f9b34fb":
				return "Cycling Power";
			case "00001819-0000-1000-8000-00805f9b34fb":
				return "Location and Navigation";
			case "0000180a-0000-1000-8000-00805f9b34fb":
				return "Device Information";
			case "0000180b-0000-1000-8000-00805f9b34fb":
				return "Network Availability";
			case "0000180c-0000-1000-8000-00805f9b34fb":
				return "Watchdog";
			case "0000180d-0000-1000-8000-00805f9b34fb":
				return "Heart Rate";
			case "0000180e-0000-1000-8000-00805f9b34fb":
				return "Phone Alert Status Service";
			case "0000180f-0000-1000-8000-00805f9b34fb":
				return "Battery Service";
			// The vendor UUID is compared in lowercase, so the uppercase text of ForaService
			// matches after ToLower.
			case "00001523-1212-efde-1523-785feabcd123":
				return "FORA Service";
			default:
				return "Not Public Format";
			}
		}


		/// <summary>
		/// Uses the same normalisation and length rules as ServiceName with a table of
		/// characteristic UUIDs; "2A19", for example, resolves to "Battery Level", and unmatched
		/// input returns "Unknown Characteristic".
		/// </summary>
		public static string CharacteristicName(string uuidString)
		{
			StringBuilder sb = new StringBuilder ();

			if (uuidString.Length == 4) {
				sb.Append ("0000");
				sb.Append (uuidString.ToLower ());
				sb.Append ("-0000-1000-8000-00805f9b34fb");
			} else if (uuidString.Length == 36) {
				sb.Append (uuidString.ToLower ());
			} else {
				throw new ArgumentException ("guid format - length must be 36");
			}

			switch (sb.ToString ()) {
			case "00002a00-0000-1000-8000-00805f9b34fb":
				return "Device Name";
			case "00002a01-0000-1000-8000-00805f9b34fb":
				return "Appearance";
			case "00002a04-0000-1000-8000-00805f9b34fb":
				return "Peripheral Preferred Connection Parameters";
			case "00002a05-0000-1000-8000-00805f9b34fb":
				return "Service Changed";
			case "00002a23-0000-1000-8000-00805f9b34fb":
				return "System ID";
			case "00002a24-0000-1000-8000-00805f9b34fb":
				return "Model Number";
			case "00002a25-0000-1000-8000-00805f9b34fb":
				return "Serial Number";
			case "00002a26-0000-1000-8000-00805f9b34fb":
				return "Firmware Revision";
			case "00002a27-0000-1000-8000-00805f9b34fb":
				return "Hardware Revision";
			case "00002a28-0000-1000-8000-00805f9b34fb":
				return "Software Revision";
			case "00002a29-0000-1000-8000-00805f9b34fb":
				return "Manufacturer Name";
			case "00002a1c-0000-1000-8000-00805f9b34fb":
				return "Temperature Measurement";
			case "00002a19-0000-1000-8000-00805f9b34fb":
				return "Battery Level";
			case "00002a35-0000-1000-8000-00805f9b34fb":
				return "Blood Pressure Measurement";
			case "00002a49-0000-1000-8000-00805f9b34fb":
				return "Blood Pressure Feature";
			case "00001524-1212-efde-1523-785feabcd123":
				return "ForaCharacteristic";
			default:
				return "Unknown Characteristic";
			}
		}

		/// <returns>The negative byte to positive short.</returns>
		/// <param name="octet">Octet.</param>
		private static short convertNegativeByteToPositiveShort (byte octet)
		{
			if (octet < 0) {
				//do not count the MSB 8bits
				return (short)( octet & HIDE_MSB_8BITS_OUT_OF_16BITS);
			} else {
				// Returns the byte's 0–255 value as a short.
				return octet;
			}
		}

		/// <summary>
		/// Sign-extends the 24-bit mantissa by hand: when the 0x400000 bit is set, it inverts the
		/// value within 24 bits, adds one and negates. Example: 0xFFFF9C inverts to 0x63 (99),
		/// adding one gives 100, and the result is -100.
		/// </summary>
		private static int getTwosComplimentOfNegativeMantissa(int mantissa)
		{
			if ((mantissa & GET_BIT24) != 0) {
				return (((~mantissa) & HIDE_MSB_8BITS_OUT_OF_32BITS) + 1) * -1;
			}
			return mantissa;
		}

		/// <summary>
		/// Formats the byte as hex and parses that text back, so 0x1A gives "1A" and then 26; the
		/// result equals the byte's own value, 0–255.
		/// </summary>
		public static int HexToDec (this byte hexByte)
		{
			return  int.Parse(hexByte.ToString("X"), System.Globalization.NumberStyles.HexNumber);
		}

		/// <summary>
		/// Reads a temperature payload in which data[0] is the flags byte and data[1..3] form a
		/// little-endian 24-bit value in hundredths, so at least four bytes are required.
		/// </summary>
		public static float DecodeToTemperature(this byte[] data)
		{
			byte flags = data [0];

			float temperature;

			int exponent= convertNegativeByteToPositiveShort (data [1]);

			int mantissa= convertNegativeByteToPositiveShort (data [2]);

			int mantissaMSBOctet = convertNegativeByteToPositiveShort (data [3]);

			// data[3] becomes the high octet and data[1] the low one. Example: {flags, 0x7A, 0x0E,
			// 0x00} gives 0x000E7A = 3706, which is returned as 37.06.
			int tempInBytes = mantissaMSBOctet << SHIFT_LEFT_16BITS | mantissa << SHIFT_LEFT_8BITS | exponent;

			mantissa = tempInBytes & HIDE_MSB_8BITS_OUT_OF_32BITS;

			mantissa = getTwosComplimentOfNegativeMantissa (mantissa);

			// Divides by the float 100.0f so the hundredths are kept; integer division would drop
			// them.
			temperature = mantissa/100.0f;

			// When flag bit 0 is set, the reading is in Fahrenheit and is converted to Celsius,
			// e.g. 98.6 becomes 37.0.
			if ((flags&FIRST_BIT_MASK) != 0) {
				temperature = (float)((temperature - 32) * (5.0 / 9));
			}

			return temperature;
		}

		/// <summary>
		/// 1.解析藍芽量測血壓值
		/// </summary>
		/// <returns>The blood pressure.</returns>
		/// <param name="data">Data.</param>
		public static BloodPressure DecodeToBloodPressure(this byte[] data)
		{
			// Parses a Blood Pressure Measurement payload. The flags byte is at 0, three 2-byte
			// fields start at 1, 3 and 5 (only the first byte of each is taken), then come an
			// optional 7-byte timestamp and an optional pulse byte.
			BloodPressure bp = new BloodPressure ();

			int offset = 0;

			byte BPMFlag = data[offset];

			// Bit 0 is stored as Unit, bit 1 (0x02) means a timestamp follows, and bit 2 (0x04)
			// means a pulse rate follows. The timestamp is handled first because the pulse
			// position depends on whether it was present.
			int firstBit = BPMFlag & FIRST_BIT_MASK;
			bool secBit = (BPMFlag & (0x02)) > 0;
			bool thirdBit = (BPMFlag & (0x04)) > 0;

			offset++;

			bp.Unit = firstBit;

			bp.Systolic = data [offset];

			bp.Diastolic = data [offset + 2];

			bp.MeanArterialPressure = data [offset + 4];

			// Skips the three 2-byte pressure fields, which leaves offset at 7, where the
			// timestamp or the pulse begins.
			offset += 2 + 2 + 2;

			if(secBit)
			{
				// Year is a 2-byte integer read with BitConverter, which uses the platform byte
				// order; month, day, hour, minute and second are single bytes at offsets 9 to 13.
				// Out-of-range values make the DateTime constructor throw, and nothing here
				// catches it.
				var year = BitConverter.ToInt16(data, offset);

				var month = data [offset + 2];

				var day = data [offset + 3];

				var hour = data [offset + 4];

				var minute = data [offset + 5];

				var second = data [offset + 6];

				bp.TimeStamp = new DateTime(year, month, day, hour, minute, second);

				// Moves past the 7 timestamp bytes, so the pulse is read at offset 14 instead of
				// 7.
				offset += 2 + 1 + 1 + 1 + 1 + 1;
			}

			// Without this flag PulseRate stays 0, and without the timestamp flag TimeStamp stays
			// default(DateTime).
			if(thirdBit)
			{
				bp.PulseRate = data [offset];
			}

			return bp;
		}

		/// <summary>
		/// 轉換為 DTO
		/// </summary>
		/// <returns>The D.</returns>
		/// <param name="btdevice">Btdevice.</param>
		public static Device ToDevice(this BTDevice btdevice)
		{
			// Maps a BTDevice to a Device; Name, Rssi and Services are left unset.
			var device = new Device();

			if (!string.IsNullOrEmpty (btdevice.MacAddress)) {
				device.Address = btdevice.MacAddress;
			}

			if (!string.IsNullOrEmpty (btdevice.UDID)) {
				// The Guid constructor throws FormatException when UDID is not a GUID string; an
				// empty UDID leaves ID at its default.
				device.ID = new Guid(btdevice.UDID);
			}

			return device;
		}

		/// <summary>
		/// 轉換為 BTDevice Entity
		/// </summary>
		/// <returns>The B tD evice.</returns>
		/// <param name="device">Device.</param>
		public static BTDevice ToBTDevice(this Device device)
		{
			// Reverses ToDevice: Address is copied only when non-empty, but UDID is always written
			// from the string form of ID, even when ID was never assigned.
			var btDevice = new BTDevice();

			if (!string.IsNullOrEmpty (device.Address)) {
				btDevice.MacAddress = device.Address;
			}
				
			btDevice.UDID = device.ID.ToString();

			return btDevice;
		}

		// 將 Fora 內的時間轉為 DateTime obj
		public static DateTime ToForaDateTime(byte[] data)
		{
			// Unpacks a Fora time frame. Day is bits 0–4 of data[2]; month takes bits 5–7 of
			// data[2] as its low three bits and bit 0 of data[3] as its fourth; year is the
			// remaining bits of data[3] plus 2000. Example: data[2]=0x6F gives day 15 and low
			// month bits 3, and data[3]=0x31 adds 8 for month 11 and gives a year offset of 24.
			var day = data[2] & 0x1F;
			var month = (data[2] >> 5) + ((data[3] & 0x01) << 3);
			var year = (data[3] >> 1) + 2000;
			// Minute keeps 6 bits and hour keeps 5 bits; the frame carries no seconds, so seconds
			// are set to 0.
			var minute = data[4] & 0x3F;
			var hour = data[5] & 0x1F;

			// Out-of-range fields, such as day 0 or month 13, return the Unix epoch instead of
			// throwing.
			try {
				return new DateTime(year, month, day, hour, minute, 0);
			} catch (ArgumentOutOfRangeException) {
				return new DateTime(1970, 1, 1, 0, 0, 0);
			}
		}
			
		/// <summary>
		/// The record count is the single byte at data[2], so it ranges from 0 to 255.
		/// </summary>
		public static int ToForaNumberOfRecords (byte[] data)
		{
			return data[2].HexToDec ();
		}

		/// <summary>
		/// Reads systolic from data[2], diastolic from data[4] and pulse from data[5], each as one
		/// unsigned byte; TimeStamp, MeanArterialPressure and Unit keep their defaults.
		/// </summary>
		public static BloodPressure ToForaBloodPressure (byte[] data)
		{
			var systolic = data[2].HexToDec ();
			var diastolic = data[4].HexToDec ();
			var pulse = data[5].HexToDec ();

			var bloodpressure = new BloodPressure {
				Systolic = systolic,
				Diastolic = diastolic,
				PulseRate = pulse
			};

			return bloodpressure;
		}

		public static BloodGlucose ToForaBloodGlucose (byte[] data)
		{
			var bloodglucose = new BloodGlucose ();
			// Glucose is little-endian over data[2] (low) and data[3] (high): 0x78, 0x00 gives
			// 120.
			bloodglucose.GlucoseValue = (data [3] << SHIFT_LEFT_8BITS) + data [2];
			bloodglucose.AmbientValue = data [4];
			// Code is the low 6 bits of data[5]; the same byte also carries the scene in bits 6–7
			// and the type in bits 2–5.
			bloodglucose.Code = data [5] & 0x3F;

			// The top two bits select the scene: 1 is AC, 2 is PC, 3 is QC and 0 is General.
			// Example: data[5]=0x58 gives scene 1, so AC.
			var scene = data [5] >> 6;
			if (1 == scene) {
				bloodglucose.MeasureScene = MeasureBloodGlucoseScene.AC;
			}
			else if (2 == scene) {
				bloodglucose.MeasureScene = MeasureBloodGlucoseScene.PC;
			}
			else if (3 == scene) {
				bloodglucose.MeasureScene = MeasureBloodGlucoseScene.QC;
			}
			else
			{
				bloodglucose.MeasureScene = MeasureBloodGlucoseScene.General;
			}

			// Bits 2–5 select the type: 6 is Hematocrit, 7 is Ketone and any other value is
			// General. With data[5]=0x58, (0x58 & 0x3C) >> 2 is 6, so HEMATOCRIT.
			var type = (data [5] & 0x3C) >> 2;
			if ( 6 == type) {
				bloodglucose.MeasureType = MeasureBloodGlucoseType.HEMATOCRIT;
			}
			else if (7 == type) {
				bloodglucose.MeasureType = MeasureBloodGlucoseType.KETONE;
			}
			else
			{
				bloodglucose.MeasureType = MeasureBloodGlucoseType.General;
			}

			return bloodglucose;
		}

		/// <summary>
		/// MeasureResult is the byte at data[2]. data[4] is cast straight to IHB, so a value with
		/// no matching member is kept as its number rather than rejected.
		/// </summary>
		public static MeanArterialPressure ToForaMeanPressure (byte[] data)
		{
			var ihbValue = data[4].HexToDec ();

			var meanArterialPressure = new MeanArterialPressure {
				MeasureResult = data[2].HexToDec (),
				IHBStatus = (IHB)ihbValue
			};

			return meanArterialPressure;
		}

		/// <summary>
		/// Decodes a weight-scale frame by fixed index. Input with fewer than 4 bytes returns null.
		/// Indexes up to 30 are always read, and up to 36 when array[1] is 0x77, so any input
		/// shorter than that throws IndexOutOfRangeException.
		/// </summary>
		public static WeightScaleRecord ToWeightScaleRecord(byte[] data)
		{
			WeightScaleRecord _WeightScaleRecord = new WeightScaleRecord();
			// Widens the bytes to int so the shifts and the shared date helper work on plain
			// integers.
			int[] array = data.Select(x => (int)x).ToArray();
			if (array.Length < 4)
				return null;
			int user = array[9];
			int gender = array[10];
			int height = array[11];
			// Two-byte fields are big-endian in tenths: 0x02, 0xBC is 700, giving 70.0.
			double bw = ((array[16] << SHIFT_LEFT_8BITS) + array[17]) * 0.1;
			double bf = ((array[20] << SHIFT_LEFT_8BITS) + array[21]) * 0.1;
			// BMR is also big-endian, with array[22] high and array[23] low, but it is not scaled.
			int bmr = (array[23] << 0) + (array[22] << SHIFT_LEFT_8BITS);
			double muscleRatio = ((array[24] << SHIFT_LEFT_8BITS) + array[25]) * 0.1;
			double skeletonWeight = ((array[26] << SHIFT_LEFT_8BITS) + array[27]) * 0.1;
			double moistureContent = array[28] * 0.1;
			double offFat = ((array[29] << SHIFT_LEFT_8BITS) + array[30]) * 0.1;
			int cmdType = array[1];
			int age = 0;
			double bmi = 0;
			int amr = 0;
			// Only frame type 0x77 carries BMI (tenths at 32), AMR (big-endian over 34 and 35) and
			// age (36); other frames leave all three at 0.
			if (cmdType == 0x77) {
				bmi = array[32] * 0.1;
				int amr1 = array[34];
				int amr2 = array[35];
				int userAge = array[36];
				amr = (amr1 << SHIFT_LEFT_8BITS) + amr2;
				age = userAge;
			} else {
				bmi = 0;
				age = 0;
			}
			// When bytes 3 through 8 are all zero, the frame holds no record and null is returned.
			if (array[3] == 0x00 && array[3] == 0x00 && array[4] == 0x00 && array[5] == 0x00 && array[6] == 0x00 && array[7] == 0x00 && array[8] == 0x00) {
				return null;
			}
			// The time layout is chosen from the frame type in array[1] inside
			// convertRxCmdToDateObj.
			_WeightScaleRecord.mMeasureTime = convertRxCmdToDateObj(array);//將回傳值統一轉換成時間
			_WeightScaleRecord.mCode = user;
			// A gender byte of 1 is male, 0 is female, and any other value is NotDefined.
			if (gender == 1) {
				_WeightScaleRecord.mGender = GenderType.Male;
			} else if (gender == 0) {
				_WeightScaleRecord.mGender = GenderType.Female;
			} else {
				_WeightScaleRecord.mGender = GenderType.NotDefined;
			}
			_WeightScaleRecord.mHeight = height;
			// mWeight and mBw both receive the decoded body weight.
			_WeightScaleRecord.mWeight = bw;
			_WeightScaleRecord.mAge = age;
			_WeightScaleRecord.mBmi = bmi;
			_WeightScaleRecord.mBmr  = bmr;
			_WeightScaleRecord.mBf = bf;
			_WeightScaleRecord.mMuscleRatio = muscleRatio;
			_WeightScaleRecord.mSkeletonWeight = skeletonWeight;
			_WeightScaleRecord.mBw = bw;
			_WeightScaleRecord.mOffFat	= offFat;
			_WeightScaleRecord.mAmr = amr;
			return _WeightScaleRecord;
		}

		/// <param name="rx27Cmd">rx27 cmd</param>
		/// <param name="rx28Cmd">rx28 cmd</param>
		/// <returns>序號</returns>
		public static string parseRx27Rx28ToSerialNumber (int[] rx27Cmd, int[] rx28Cmd)
		{
			// Builds the serial number from bytes 2–5 of each frame as two-digit uppercase hex,
			// rx27 first: bytes 0x12, 0x34, 0xAB, 0x0C give "1234AB0C", so the two frames yield 16
			// characters. Both arrays need at least 6 elements.
			StringBuilder asciiS = new StringBuilder ();

			for (int i = 2; i < 6; i++) {
				asciiS.Append(rx27Cmd [i].ToString ("X2"));
			}

			for (int i = 2; i < 6; i++) {
				asciiS.Append (rx28Cmd [i].ToString ("X2"));
			}
			return asciiS.ToString ();
		}
			
		/// <summary>
		/// Chooses the date layout by the frame type in array[1]. For 0x84, day and month are
		/// packed in array[4..5] with the time in 6 and 7. For 0x71 and 0x77, plain bytes hold the
		/// year offset at 4, month at 5 and day at 6, with array[7] and array[8] for the time. For
		/// 0x29, the date is packed in array[2..3] with no time. For 0x23 and 0x25, everything is
		/// packed in array[2..5].
		/// </summary>
		private static DateTime convertRxCmdToDateObj(int[] array)
		{
			int temp = array [1];
			int day, month, year, hour, min;
			if ( temp == 0x84) {
				day = array[4] & 0x1F;
				month = (array[4] >> 5) + ((array[5] & 0x01) << 3);
				year = ((array[5] & 0x1E) >> 1) + 2000;
				hour = array[6] & 0x3F;
				min = array[7] & 0x1F;
			} else if ( temp == 0x71 || temp == 0x77) {

				day = array[6];
				month = array[5];
				year = array[4] + 2000;
				hour = array[8] ;
				min  = array[7];

			} else if ( temp == 0x29) {
				day = array[2]  & 0x1F;
				month =(array[2] >> 5) + ((array[3] & 0x01) << 3);
				int temp1 = array[3];
				hour  = 0;
				year = (temp1 >>  1) + 2000;
				min = 0;
			}  else if ( temp == 0x23 || temp == 0x25) {
				day = array[2]  & 0x1F;
				month = (array[2] >> 5) + ((array[3] & 0x01) << 3);
				int temp1 = array[3];
				int temp2 = array[4];
				min  = array[5] & 0x1F;
				hour = temp2 &  0x3F;
				year = (temp1 >>  1) + 2000;
			}else {
				day = 0;
				month =  0;
				year = 0;
				hour = 0;
				min = 0;
			}
			DateTime date;
			// Any invalid combination yields default(DateTime), year 1, instead of throwing, so a
			// caller can recognise that value as missing time.
			try{
				date = new DateTime(year, month, day, min, hour, 0);
			}catch(System.Exception) {
				date = new DateTime ();
			}
			return date;
		}
	}
}
