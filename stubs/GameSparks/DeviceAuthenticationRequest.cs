// Stand-in for GameSparks' DeviceAuthenticationRequest (log in with the device's id).
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class DeviceAuthenticationRequest : GSTypedRequest<DeviceAuthenticationRequest, AuthenticationResponse>
    {
        public DeviceAuthenticationRequest() : base((answer) => new AuthenticationResponse(answer))
        {
            // The SDK fills these in from the device.
            Data.Add("deviceId", "standin-device");
            Data.Add("deviceOS", "ANDROID");
        }
    }
}
