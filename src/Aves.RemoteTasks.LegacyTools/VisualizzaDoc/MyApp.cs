/*
 * Declares an empty abstract subclass of BasicMyApp that adds no members, so all shared state and
 * helpers come from BasicMyApp's static fields.
 */
using Braranex.Aves.RemoteTasks.LegacyTools.Stampa.Properties;
using Braranex.Aves.RemoteTasks.LegacyTools.Utils;
using Braranex.SDK;
using Braranex.SDK.CommonsUtils;
using Braranex.Aves.RemoteTasks.LegacyTools.WCF.V1;
using Braranex.Aves.RemoteTasks.LegacyTools.WCF.V1.Contracts;
using System.ServiceModel;
using Braranex.Aves.RemoteTasks.LegacyTools.DTOs.Requests;
using Braranex.SDK.AvesUtils;

namespace Braranex.Aves.RemoteTasks.LegacyTools.VisualizzaDoc
{
	internal abstract class MyApp : BasicMyApp
	{
	}
}
