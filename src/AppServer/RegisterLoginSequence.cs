/*
 * Builds a sequence whose children are an enabled register task followed by an enabled login task,
 * added in that order.
 */
using Tasks;

namespace AppServer {
	public class RegisterLoginSequence : SequenceTask {
		public RegisterLoginSequence () {
			// /register
			ITask @register = new RegisterTask{
				label = "register task",
				enabled = true
			};
			children.Add(@register);

			// /login
			ITask login = new LoginTask{
				label = "login task",
				enabled = true
			};
			children.Add(login);
		}
	}
}
