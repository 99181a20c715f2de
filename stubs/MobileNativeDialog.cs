// Stand-in for the native yes/no popup plug-in: nothing is drawn; the open dialog waits in
// current until the host answers it.
using System;

public enum MNDialogResult { YES, NO }

public class MobileNativeDialog
{
	// HOST: the dialog waiting for an answer.
	public static MobileNativeDialog current;
	public string title, message;

	public event Action<MNDialogResult> OnComplete;

	public MobileNativeDialog(string title, string message)
	{
		this.title = title;
		this.message = message;
		current = this;
	}

	// HOST: the player's answer.
	public void Answer(MNDialogResult result)
	{
		current = null;
		if(OnComplete != null)
			OnComplete(result);
	}
}
