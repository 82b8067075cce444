namespace torneTec.SessionManagerGUI.SessionManagerView
{
	/// <summary>
	/// The View (WPF) has to implement this interface in order to receive update calls when the interaction between the Model and ViewModel requires View updates.
	/// </summary>
	public interface IUpdateView
	{
		/// <summary>
		/// Called by the view model when the model changes and the view has to refresh.
		/// </summary>
		void Update();
	}
}
