namespace BeamWare1
{
	/// <summary>
	/// Defines the appearance of a FixingObject
	/// </summary>
	public class FixingObjectType
	{
		string label = "[unnamed]";
		string key = "[unnamed]";
		/// <summary>
		/// The constructor uses theKey as given for both key and label; only the setters replace
		/// null with "[unnamed]".
		/// </summary>
		public FixingObjectType(string theKey) : base()
		{
			key = theKey;
			label = theKey;
		}
		/// <summary>
		/// Get or set the key of this FixingObject. It must be unique, that is not equal to any
		/// other FixingObject. To distinguish between the different key systems I recommend to use the
		/// names of the producers.
		/// </summary>
		public string Key { get { return key; } set { key = (value == null) ? "[unnamed]" : value; } }

		/// <summary>
		/// Get or set the human readable label of this FixingObject.
		/// </summary>
		public string Label { get { return label; } set { label = (value == null) ? "[unnamed]" : value; } }

		/// <summary>
		/// Lists and combo boxes show the label.
		/// </summary>
		public override string ToString()
		{
			return Label;
		}

	}
}
