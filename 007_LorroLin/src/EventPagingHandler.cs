/*
 * Declares a delegate type for handlers that take only an EventArgs argument.
 */
using System;

namespace LorroLin
{
	public delegate void EventPagingHandler(EventArgs e);
}
