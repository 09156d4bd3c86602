// Stand-in for the third-party MWA.Progress library: its ProgressWindow is only held as a field type here.
namespace MWA.Progress
{
	public class ProgressWindow : System.Windows.Forms.Form { }
}
