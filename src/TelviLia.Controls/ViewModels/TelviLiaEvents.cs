/*
 * Declares eleven classes with no fields or properties, each with only a public parameterless
 * constructor that chains to object's constructor. An instance therefore carries no data and is
 * told apart from the others only by its type.
 */
namespace TellaLin.TelviLia.Controls.ViewModels {
	public class TpBILicenseCounterChanged {
		public TpBILicenseCounterChanged() : base() {}
	}
	public class TpProLicenseCounterChanged {
		public TpProLicenseCounterChanged() : base() {}
	}
	public class NorneRexLicenseCounterChanged {
		public NorneRexLicenseCounterChanged() : base() {}
	}
	public class RentaVioLicenseCounterChanged {
		public RentaVioLicenseCounterChanged() : base() {}
	}
	public class TpTerminalLicenseCounterChanged {
		public TpTerminalLicenseCounterChanged() : base() {}
	}

	public class TpOnlineLicenseCounterChanged {
		public TpOnlineLicenseCounterChanged() : base() { }
	}
	public class TpTerminalLightLicenseCounterChanged {
		public TpTerminalLightLicenseCounterChanged() : base() { }
	}
	public class TpOnlineOnlyLicenseCounterChanged {
		public TpOnlineOnlyLicenseCounterChanged() : base() { }
	}
	/// <summary>
	/// Each "Only" class is its own type and derives directly from object, not from the class with
	/// the shorter name, so a check against one type never matches the other.
	/// </summary>
	public class NorneRexOnlyLicenseCounterChanged {
		public NorneRexOnlyLicenseCounterChanged() : base() { }
	}
	public class RentaVioOnlyLicenseCounterChanged {
		public RentaVioOnlyLicenseCounterChanged() : base() { }
	}
	public class TpDigitalLicenseCounterChanged {
		public TpDigitalLicenseCounterChanged() : base() { }
	}


}
