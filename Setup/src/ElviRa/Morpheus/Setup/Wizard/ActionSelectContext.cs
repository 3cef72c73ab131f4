/*
 * Shared wizard state for choosing a setup action: the actions on offer and the one selected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ElviRa.Morpheus.Setup.Wizard
{
	public interface ActionSelectContext
	{
		SetupAction Action
		{
			get;
			set;
		}

		IEnumerable<SetupAction> PossibleActions
		{
			get;
		}
	}

}
