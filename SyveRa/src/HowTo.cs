/*
 * Defines HowTo, four constants numbered 0 to 3 by declaration order.
 */
using System.Management;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace SyveRa
{
	public enum HowTo
	{
		MAPI_ORIG,
		MAPI_TO,
		MAPI_CC,
		MAPI_BCC
	}
}
