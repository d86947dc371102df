/*
 * Names the two login window links: signup and forgot password.
 */
using AppKit;
using Foundation;
using CoreAnimation;
using CoreGraphics;

namespace DorbeVex.Client.Mac
{
	public enum LoginWindowLinkType
	{
		SignupLink,
		ForgotPasswordLink
	}
}
