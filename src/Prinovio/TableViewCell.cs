/*
 * A scene component whose reuse identifier is its runtime type name until one is assigned.
 */
using UnityEngine;

namespace Prinovio
{
	public class TableViewCell : MonoBehaviour
	{
		private string _id;

		public virtual string reuseIdentifier
		{
			get { return (_id == null) ? GetType().Name : _id; }
			set { _id = value; }
		}
	}
}
