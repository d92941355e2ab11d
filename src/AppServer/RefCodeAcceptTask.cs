/*
 * Sends a bodiless POST to /ref-code/accept without a user token, then decodes the JSON reply and
 * completes only when the server's code is 0.
 */
using System.Collections.Generic;
using Model;
using Tasks;



namespace AppServer {
	public sealed class RefCodeAcceptTask : AbstractClientTask {
		public RefCodeAcceptTask () :
				base("/ref-code/accept", /*requiresUserToken*/false) {}

		// ITask

		protected override void performTask () {
			// POST /ref-code/accept
			sendRequest(
				buildBasicRequestData(null),
				/*body*/null, /*httpMethod*/"post", /*timeoutOverrideSecs*/null
			);
		}

		// AbstractClientTask

		protected override void processResult (string result) {
			var response = new Commons.StreamingJsonDecoder().Decode(result)
				as Dictionary<string, object>;
			var respObj = parseAppServerResponse(response);
			if(respObj.code == 0) {
				complete();
			} else {
				// Any nonzero code is reported with its message, e.g. code 3 with msg bad gives
				// "Accepting refcode on server failed: 3[bad]".
				processFault(
					"Accepting refcode on server failed: " + respObj.code + "[" + respObj.msg + "]",
					true
				);
			}
		}
	}
}
