/*
 * Checks that AndroidDialog passes its two button labels, then its three dialog strings, to the
 * Android plugin class as two Java static calls, in that order.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AndroidDialogTests
{
	[Fact]
	public void HandsItsObjectTitleMessageAndLabelsToThePlugin()
	{
		// Only calls recorded after this count are checked, because the recorded call list is
		// static and shared across tests.
		var before = AndroidJavaClass.calls.Count;
		var dialog = new AndroidDialog();
		dialog.SetDialogButtonLabel("OK", "Cancel");
		dialog.CallDialog("Title", "Update", "A new version is out.");

		var calls = AndroidJavaClass.calls.Skip(before).ToList();
		Assert.All(calls, c => Assert.Equal("jp.co.beltetor.androiddialog.AndroidDialog", c.className));
		Assert.Equal(new[] { "SetLabel", "ShowSelectTitleDialog" }, calls.Select(c => c.methodName));
		Assert.Equal(new object[] { "OK", "Cancel" }, calls[0].args);
		Assert.Equal(new object[] { "Title", "Update", "A new version is out." }, calls[1].args);
	}
}
