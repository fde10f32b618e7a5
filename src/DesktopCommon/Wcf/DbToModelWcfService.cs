/*
 * Reports which external CAD applications are running: it asks each injected client and collects,
 * as a list, the CadName of every client whose CadInstanceIsRunning returns true.
 */
using System.Collections.Generic;
using System.Linq;
using Infrastructure.TypeDiscovery;

namespace Desktop.Common.Wcf {
	internal sealed class DbToModelWcfService : IDbToModelWcfService {
		private readonly IInstancesOf<IDbToModelWcfClient> plugins;
		public DbToModelWcfService(IInstancesOf<IDbToModelWcfClient> plugins) {
			this.plugins = plugins;
		}

		public IEnumerable<string> GetActiveExternalApps() => plugins.Where(p => p.CadInstanceIsRunning()).Select(p => p.CadName).ToList();
	}
}
