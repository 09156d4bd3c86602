/*
 * Shows one message box the first time ShowOnce runs in the process.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Protection
{
    class ProtectionNotice
    {
        private static bool shown;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowOnce()
        {
            if (!ProtectionNotice.shown)
            {
                // The flag is set before the box opens, so any later call does nothing.
                ProtectionNotice.shown = true;
				MessageBox.Show(aQSS7fFi4R2sm6MPls.rmoCFk73NInM98RqPB.HBd7lfG1g(120510));
			}
        }
    }
}
