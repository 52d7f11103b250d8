// Stand-in for UnityEngine.Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (value == isEnabled)
					return;
				isEnabled = value;
				if (go != null && go.activeInHierarchy)
				{
					if (value)
						Activate();
					else
						Deactivate();
				}
			}
		}
	}
}
