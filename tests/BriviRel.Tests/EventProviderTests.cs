namespace BriviRel.Tests
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using BriviRelStub;
    using Xunit;

    public class EventProviderTests
    {
        /// <summary>
        /// Does the runtime's part for a COM object: the provider named by the event interface's
        /// ComEventInterface attribute, created with the control as its container.
        /// </summary>
        [Fact]
        public void HandlersFollowAddRemoveAndDispose()
        {
            BriviRelXStub control = new BriviRelXStub();
            Type providerType = typeof(IBriviRelXEvents_Event).GetCustomAttribute<ComEventInterfaceAttribute>().EventProvider;
            object provider = Activator.CreateInstance(providerType, control);
            IBriviRelXEvents_Event events = (IBriviRelXEvents_Event)provider;
            int first = 0, second = 0, destroyed = 0;
            IBriviRelXEvents_OnCreateEventHandler firstHandler = () => first++;
            events.OnCreate += firstHandler;
            events.OnCreate += () => second++;
            events.OnDestroy += () => destroyed++;

            control.Init(0, 0);
            Assert.Equal(new[] { 1, 1, 0 }, new[] { first, second, destroyed });

            // Only firstHandler goes; the second OnCreate handler keeps counting.
            events.OnCreate -= firstHandler;
            control.Init(0, 0);
            Assert.Equal(new[] { 1, 2, 0 }, new[] { first, second, destroyed });

            // A new lambda is a different delegate from the one added earlier, so nothing is
            // removed and OnDestroy still counts once.
            events.OnDestroy -= () => destroyed++;
            control.Init(0, 0);
            control.UnInit();
            Assert.Equal(new[] { 1, 3, 1 }, new[] { first, second, destroyed });

            ((IDisposable)provider).Dispose();
            // After Dispose neither call reaches a handler, so the counts stay at 1, 3, 1.
            control.Init(0, 0);
            control.UnInit();
            Assert.Equal(new[] { 1, 3, 1 }, new[] { first, second, destroyed });
        }
    }
}
