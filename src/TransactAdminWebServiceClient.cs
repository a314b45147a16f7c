using System.ServiceModel;
using System.ServiceModel.Channels;

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
public partial class TransactAdminWebServiceClient : System.ServiceModel.ClientBase<ITransactAdminWebService>, ITransactAdminWebService
{
    public TransactAdminWebServiceClient(Binding binding, EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
    {
    }

    public System.Guid GetId()
    {
        return base.Channel.GetId();
    }

    public VideoOS.Transact.Webservice.WSTransactConnectionData GetConnectionData(string token)
    {
        return base.Channel.GetConnectionData(token);
    }

    public bool SetConnectionData(string token, VideoOS.Transact.Webservice.WSTransactConnectionData connectionData)
    {
        return base.Channel.SetConnectionData(token, connectionData);
    }

    public bool RemoveConnectionData(string token, System.Guid id)
    {
        return base.Channel.RemoveConnectionData(token, id);
    }

    public VideoOS.Transact.Webservice.WSTransactConnectionData[] GetMasters(string token)
    {
        return base.Channel.GetMasters(token);
    }

    public bool CreateMaster(string token, VideoOS.Transact.Webservice.WSTransactConnectionData data)
    {
        return base.Channel.CreateMaster(token, data);
    }

    public bool DeleteMaster(string token, VideoOS.Transact.Webservice.WSTransactConnectionData data)
    {
        return base.Channel.DeleteMaster(token, data);
    }

    public int GetDaysToKeepTransactions(string token)
    {
        return base.Channel.GetDaysToKeepTransactions(token);
    }

    public bool SetDaysToKeepTransactions(string token, int days)
    {
        return base.Channel.SetDaysToKeepTransactions(token, days);
    }

    public VideoOS.Transact.Webservice.WSTransactSource[] GetSources(string token)
    {
        return base.Channel.GetSources(token);
    }

    public VideoOS.Transact.Webservice.WSTransactSource GetSource(string token, System.Guid sourceId)
    {
        return base.Channel.GetSource(token, sourceId);
    }

    public VideoOS.Transact.Webservice.WSTransactSourceState GetSourceState(string token, System.Guid sourceId)
    {
        return base.Channel.GetSourceState(token, sourceId);
    }

    public void SuspendSource(string token, System.Guid sourceId)
    {
        base.Channel.SuspendSource(token, sourceId);
    }

    public bool ResumeSource(string token, System.Guid sourceId)
    {
        return base.Channel.ResumeSource(token, sourceId);
    }

    public System.Guid CreateSource(string token, System.Guid providerId, string name, System.Guid configurationId, int daysToKeepTransactions, System.Guid eventConfigurationId, VideoOS.Transact.Webservice.WSTransactProperty[] properties)
    {
        return base.Channel.CreateSource(token, providerId, name, configurationId, daysToKeepTransactions, eventConfigurationId, properties);
    }

    public bool UpdateSource(string token, System.Guid sourceId, string name, System.Guid configurationId, int daysToKeepTransactions, System.Guid eventConfigurationId, VideoOS.Transact.Webservice.WSTransactProperty[] properties)
    {
        return base.Channel.UpdateSource(token, sourceId, name, configurationId, daysToKeepTransactions, eventConfigurationId, properties);
    }

    public bool DeleteSource(string token, System.Guid sourceId)
    {
        return base.Channel.DeleteSource(token, sourceId);
    }

    public VideoOS.Transact.Webservice.WSTransactProperty[] GetPropertiesForSource(string token, System.Guid sourceId)
    {
        return base.Channel.GetPropertiesForSource(token, sourceId);
    }

    public bool SetPropertiesForSource(string token, System.Guid sourceId, VideoOS.Transact.Webservice.WSTransactProperty[] properties)
    {
        return base.Channel.SetPropertiesForSource(token, sourceId, properties);
    }

    public System.Guid CreateConfiguration(string token, System.Guid providerId, string name, VideoOS.Transact.Webservice.WSTransactProperty[] properties)
    {
        return base.Channel.CreateConfiguration(token, providerId, name, properties);
    }

    public bool UpdateConfiguration(string token, System.Guid configurationId, string name, VideoOS.Transact.Webservice.WSTransactProperty[] properties)
    {
        return base.Channel.UpdateConfiguration(token, configurationId, name, properties);
    }

    public bool DeleteConfiguration(string token, System.Guid configurationId)
    {
        return base.Channel.DeleteConfiguration(token, configurationId);
    }

    public VideoOS.Transact.Webservice.WSTransactConfiguration GetConfiguration(string token, System.Guid sourceId)
    {
        return base.Channel.GetConfiguration(token, sourceId);
    }

    public VideoOS.Transact.Webservice.WSTransactProperty[] GetPropertiesForConfiguration(string token, System.Guid providerId, System.Guid configurationId)
    {
        return base.Channel.GetPropertiesForConfiguration(token, providerId, configurationId);
    }

    public bool SetPropertiesForConfiguration(string token, System.Guid configurationId, VideoOS.Transact.Webservice.WSTransactProperty[] properties)
    {
        return base.Channel.SetPropertiesForConfiguration(token, configurationId, properties);
    }

    public VideoOS.Transact.Webservice.WSTransactSource[] GetSourcesForConfiguration(string token, System.Guid configurationId)
    {
        return base.Channel.GetSourcesForConfiguration(token, configurationId);
    }

    public VideoOS.Transact.Webservice.WSTransactProvider[] GetProviders(string token)
    {
        return base.Channel.GetProviders(token);
    }

    public VideoOS.Transact.Webservice.WSTransactProvider GetProvider(string token, System.Guid providerId)
    {
        return base.Channel.GetProvider(token, providerId);
    }

    public VideoOS.Transact.Webservice.WSTransactProvider GetProviderForSource(string token, System.Guid sourceId)
    {
        return base.Channel.GetProviderForSource(token, sourceId);
    }

    public VideoOS.Transact.Webservice.WSTransactSource[] GetSourcesForProvider(string token, System.Guid providerId)
    {
        return base.Channel.GetSourcesForProvider(token, providerId);
    }

    public VideoOS.Transact.Webservice.WSTransactConfiguration[] GetConfigurationsForProvider(string token, System.Guid providerId)
    {
        return base.Channel.GetConfigurationsForProvider(token, providerId);
    }

    public bool StartCapture(string token, System.Guid providerId, System.Guid sourceId)
    {
        return base.Channel.StartCapture(token, providerId, sourceId);
    }

    public byte[] StopCapture(string token, System.Guid providerId)
    {
        return base.Channel.StopCapture(token, providerId);
    }

    public int GetCaptureCount(string token, System.Guid providerId)
    {
        return base.Channel.GetCaptureCount(token, providerId);
    }

    public VideoOS.Transact.Webservice.WSTransactProperty[] GetNameValueCollectionForSource(string token, System.Guid providerId, System.Guid sourceId)
    {
        return base.Channel.GetNameValueCollectionForSource(token, providerId, sourceId);
    }

    public VideoOS.Transact.Webservice.WSTransactEvent[] GetEvents(string token)
    {
        return base.Channel.GetEvents(token);
    }

    public VideoOS.Transact.Webservice.WSTransactEvent GetEvent(string token, System.Guid id)
    {
        return base.Channel.GetEvent(token, id);
    }

    public System.Guid CreateEvent(string token, VideoOS.Transact.Webservice.WSTransactEvent eventObj)
    {
        return base.Channel.CreateEvent(token, eventObj);
    }

    public bool UpdateEvent(string token, VideoOS.Transact.Webservice.WSTransactEvent eventObj)
    {
        return base.Channel.UpdateEvent(token, eventObj);
    }

    public bool DeleteEvent(string token, System.Guid id)
    {
        return base.Channel.DeleteEvent(token, id);
    }

    public VideoOS.Transact.Webservice.WSTransactEventGroup[] GetEventGroups(string token)
    {
        return base.Channel.GetEventGroups(token);
    }

    public VideoOS.Transact.Webservice.WSTransactEventGroup GetEventGroup(string token, System.Guid id)
    {
        return base.Channel.GetEventGroup(token, id);
    }

    public System.Guid CreateEventGroup(string token, VideoOS.Transact.Webservice.WSTransactEventGroup eventGroupObj, VideoOS.Transact.Webservice.WSTransactEvent[] events)
    {
        return base.Channel.CreateEventGroup(token, eventGroupObj, events);
    }

    public bool UpdateEventGroup(string token, VideoOS.Transact.Webservice.WSTransactEventGroup eventGroupObj, VideoOS.Transact.Webservice.WSTransactEvent[] events)
    {
        return base.Channel.UpdateEventGroup(token, eventGroupObj, events);
    }

    public bool DeleteEventGroup(string token, System.Guid id)
    {
        return base.Channel.DeleteEventGroup(token, id);
    }

    public VideoOS.Transact.Webservice.WSTransactEvent[] GetEventsForGroup(string token, System.Guid groupID)
    {
        return base.Channel.GetEventsForGroup(token, groupID);
    }

    public VideoOS.Transact.Webservice.WSTransactEventGroup[] GetGroupsForEvent(string token, System.Guid eventID)
    {
        return base.Channel.GetGroupsForEvent(token, eventID);
    }

    public VideoOS.Transact.Webservice.WSTransactSource[] GetSourcesForGroup(string token, System.Guid groupID)
    {
        return base.Channel.GetSourcesForGroup(token, groupID);
    }

    public void SendGenericEvent(string token, System.Guid eventId, string host, int port, VideoOS.Transact.CommTypes commType)
    {
        base.Channel.SendGenericEvent(token, eventId, host, port, commType);
    }
}
