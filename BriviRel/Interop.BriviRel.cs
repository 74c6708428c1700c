/*
 * Declares the managed view of a COM control and connects its outgoing events to .NET delegates.
 * Calls on BriviRelXClass or IBriviRelX are forwarded by the runtime to the control. Adding a
 * handler through IBriviRelXEvents_Event goes to IBriviRelXEvents_EventProvider. On first use the
 * provider finds the control's connection point, then advises one IBriviRelXEvents_SinkHelper per
 * handler and lists it, all under a lock on itself. When the control fires an event, every advised
 * sink receives it and invokes only the delegate it holds. Removing the last handler, or
 * disposing, unadvises the sinks and releases the connection point.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

namespace BriviRel
{
    /// <summary>
    /// These are the control's outgoing events, called by the control through IDispatch. Because
    /// the interface is InterfaceIsIDispatch, the DispId, not the declaration order, decides which
    /// method runs.
    /// </summary>
    [ComImport]
    [Guid("91630D45-29B1-4311-B38F-69CE005CD4B2")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IBriviRelXEvents
    {
        /// <summary>
        /// PreserveSig keeps the void signature exactly as declared, with no HRESULT translation;
        /// the same holds for each event method below.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(201)]
        void OnActivate();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(203)]
        void OnCreate();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(205)]
        void OnDestroy();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(206)]
        void OnDeactivate();
    }

    /// <summary>
    /// FCanCreate, FLicensed and FControl mark a creatable, licensed control. The
    /// ComSourceInterfaces string names the event interface by namespace-qualified name and ends in
    /// two null characters, the terminator for that list.
    /// </summary>
    [Guid("4590229D-5A04-4924-AA21-1625F75B7D3D")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FLicensed | TypeLibTypeFlags.FControl)]
    [ComSourceInterfaces("BriviRel.IBriviRelXEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    public class BriviRelXClass : IBriviRelX, BriviRelX, IBriviRelXEvents_Event
    {
        /// <summary>
        /// An extern InternalCall member has no managed body; the runtime forwards the call to the
        /// COM object. The int each method returns comes straight from the control and is not
        /// checked anywhere in this code.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(201)]
        public extern virtual int SetSN([In][MarshalAs(UnmanagedType.BStr)] string AUseName, [In][MarshalAs(UnmanagedType.BStr)] string ASN, [In][MarshalAs(UnmanagedType.BStr)] string ACS);

        /// <summary>
        /// Both arguments are plain ints passed by value, and the control's result is returned
        /// unchanged.
        /// </summary>
        [DispId(202)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public extern virtual int Init([In] int AMainVWHwnd, [In] int ASubVWHwnd);

        [DispId(203)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public extern virtual int UnInit();

        [DispId(204)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public extern virtual int SetVideoRenderType([In] int AVRT);

        /// <summary>
        /// The string is marshaled as a COM BSTR for the duration of the call; a null string is
        /// passed as a null BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(205)]
        public extern virtual int OpenFile([In][MarshalAs(UnmanagedType.BStr)] string AFileName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(206)]
        public extern virtual int CloseFile();

        [DispId(207)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public extern virtual int Play();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(208)]
        public extern virtual int Pause();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(209)]
        public extern virtual int Stop();

        /// <summary>
        /// The get and set accessors share DispId 210, so through IDispatch they are read and
        /// written as one property.
        /// </summary>
        [DispId(210)]
        public extern virtual int Volume
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [DispId(211)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public extern virtual int GetTotalTrack();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(212)]
        public extern virtual int GetDuration();

        [DispId(213)]
        public extern virtual int AudioTrack
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(215)]
        public extern virtual int GetMediaState();

        /// <summary>
        /// The control's integer value is cast to TMPAspectRatio on the way in, so a value outside
        /// the enum's two members still arrives without error.
        /// </summary>
        [DispId(216)]
        public extern virtual TMPAspectRatio AspectRatioMode
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// AValue travels as a 4-byte single-precision float.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(217)]
        public extern virtual int SetVideoRatio([In] float AValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(218)]
        public extern virtual int CapImage([In][MarshalAs(UnmanagedType.BStr)] string AFileName);

        [DispId(219)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public extern virtual int CheckIsGetPosition();

        /// <summary>
        /// The four ints go in this order: left, top, width, height.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(220)]
        public extern virtual int SetVideoRect([In] int ALeft, [In] int ATop, [In] int AWidth, [In] int AHeight);

        /// <summary>
        /// Each ref argument is marshaled in and back out, so the caller's four variables are
        /// overwritten with whatever the control writes.
        /// </summary>
        [DispId(221)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public extern virtual int GetVideoRect([In][Out] ref int ALeft, [In][Out] ref int ATop, [In][Out] ref int AWidth, [In][Out] ref int AHeight);

        /// <summary>
        /// The DispIds are not in declaration order. Calls are dispatched by these ids, so each id
        /// must stay paired with its method.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(214)]
        public extern virtual int GetPosition();

        /// <summary>
        /// SetPosition is declared void, so no status code comes back to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(222)]
        public extern virtual void SetPosition([In] int AValue);

        [DispId(223)]
        public extern virtual TxActiveFormBorderStyle AxBorderStyle
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// Color is a uint, so a value with the top bit set stays positive instead of turning
        /// negative as an int would.
        /// </summary>
        [DispId(224)]
        public extern virtual uint Color
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// The BSTR result is copied into a new managed string; how entries inside it are separated
        /// is decided by the control.
        /// </summary>
        [DispId(226)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public extern virtual string GetAudioRenderList();

        [DispId(227)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public extern virtual int SetAudioRender([In] int ADevIndex);

        /// <summary>
        /// These events have no body here. Adding or removing a handler goes through
        /// IBriviRelXEvents_Event, whose ComEventInterface attribute sends it to
        /// IBriviRelXEvents_EventProvider.
        /// </summary>
        public extern virtual event IBriviRelXEvents_OnActivateEventHandler OnActivate;

        public extern virtual event IBriviRelXEvents_OnCreateEventHandler OnCreate;

        public extern virtual event IBriviRelXEvents_OnDestroyEventHandler OnDestroy;

        public extern virtual event IBriviRelXEvents_OnDeactivateEventHandler OnDeactivate;
    }

    /// <summary>
    /// The provider creates one sink per subscribed handler. The sink implements the dispinterface,
    /// so the control can call all four methods on it, yet the provider sets only one of its four
    /// delegate fields.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class IBriviRelXEvents_SinkHelper : IBriviRelXEvents
    {
        /// <summary>
        /// Only the field matching the event this sink was created for is set; the other three stay
        /// null for the sink's whole life.
        /// </summary>
        public IBriviRelXEvents_OnActivateEventHandler m_OnActivateDelegate;
        public IBriviRelXEvents_OnCreateEventHandler m_OnCreateDelegate;
        public IBriviRelXEvents_OnDestroyEventHandler m_OnDestroyDelegate;
        public IBriviRelXEvents_OnDeactivateEventHandler m_OnDeactivateDelegate;
        /// <summary>
        /// This holds the cookie that Advise returns for this sink; Unadvise needs it to detach
        /// exactly this sink and no other.
        /// </summary>
        public int m_dwCookie;

        public void OnActivate()
        {
            // Every advised sink receives every event. A sink made for OnCreate also gets
            // OnActivate, and without this test it would throw on its null field. The test also
            // covers the moment after Advise and before the provider stores the delegate.
            if (m_OnActivateDelegate != null)
            {
                m_OnActivateDelegate();
            }
        }

        /// <summary>
        /// The same null test as OnActivate, here for sinks whose OnCreate field is unset.
        /// </summary>
        public void OnCreate()
        {
            if (m_OnCreateDelegate != null)
            {
                m_OnCreateDelegate();
            }
        }

        /// <summary>
        /// The same null test, for sinks not made for OnDestroy.
        /// </summary>
        public void OnDestroy()
        {
            if (m_OnDestroyDelegate != null)
            {
                m_OnDestroyDelegate();
            }
        }

        /// <summary>
        /// The same null test, for sinks not made for OnDeactivate.
        /// </summary>
        public void OnDeactivate()
        {
            if (m_OnDeactivateDelegate != null)
            {
                m_OnDeactivateDelegate();
            }
        }

        /// <summary>
        /// The constructor is internal, so only code in this assembly, the provider here, creates
        /// sinks. The assignments match the fields' default values.
        /// </summary>
        internal IBriviRelXEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnActivateDelegate = null;
            m_OnCreateDelegate = null;
            m_OnDestroyDelegate = null;
            m_OnDeactivateDelegate = null;
        }
    }

    internal sealed partial class IBriviRelXEvents_EventProvider : IBriviRelXEvents_Event, IDisposable
    {
        /// <summary>
        /// The container is set once in the constructor and kept for the provider's life, so Init
        /// can look up the connection point again after a release.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// This list holds the sinks in subscription order. It is null before the first add, and
        /// again after the last remove or a dispose.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// A null value means not connected; each add method tests it to decide whether Init must
        /// run first.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        private void Init()
        {
            // The identifier passed to FindConnectionPoint names the outgoing interface the control
            // exposes. If it named another, FindConnectionPoint would fail, and then no events
            // could be subscribed.
            Guid guid = typeof(IBriviRelXEvents).GUID;
            m_ConnectionPointContainer.FindConnectionPoint(ref guid, out m_ConnectionPoint);
            // Each run of Init creates a new empty list, so a reconnect after a release never sees
            // old sinks.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Each call advises a new sink, so adding the same delegate twice makes two connections
        /// and two calls per event.
        /// </summary>
        public void add_OnActivate(IBriviRelXEvents_OnActivateEventHandler value)
        {
            // The lock is on the provider itself. Every add, remove and Finalize takes the same
            // lock, so the list and connection point change one call at a time.
            Monitor.Enter(this);
            try
            {
                // The connection point is looked up only on the first subscription, or again after
                // the last handler was removed.
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                IBriviRelXEvents_SinkHelper sinkHelper = new IBriviRelXEvents_SinkHelper();
                // Advise runs before the sink is stored. If it throws, the sink is never listed,
                // and the exception leaves through finally, which releases the lock.
                m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
                sinkHelper.m_OnActivateDelegate = value;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Only the first sink whose delegate equals value is removed, so a handler added twice
        /// needs two removes. An unknown value, or a provider that never subscribed, leaves
        /// everything unchanged.
        /// </summary>
        public void remove_OnActivate(IBriviRelXEvents_OnActivateEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    // count is read before RemoveAt, so it still includes the sink about to be
                    // removed.
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            IBriviRelXEvents_SinkHelper sinkHelper = (IBriviRelXEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Delegate Equals compares target and method, so a new delegate for
                            // the same method on the same object matches.
                            if (sinkHelper.m_OnActivateDelegate != null && sinkHelper.m_OnActivateDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                // The sink is taken out of the list first; Unadvise with its
                                // cookie then stops the control from calling it.
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // count <= 1 means this was the only sink and the list is now
                                // empty. With one handler, count is 1: the connection point is
                                // released and both fields become null, so the next add runs Init
                                // again. With count 2 this branch is skipped and one sink stays
                                // advised.
                                if (count <= 1)
                                {
                                    // ReleaseComObject drops the runtime's reference to the
                                    // connection point; the container is kept, so Init can find
                                    // the point again.
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                // The loop stops at the first match; index only advances past
                                // sinks that do not match.
                                break;
                            }
                            else
                            {
                                index++;
                            }
                        }
                        while (index < count);
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The same steps as add_OnActivate, but the handler is stored in the sink's OnCreate
        /// field.
        /// </summary>
        public void add_OnCreate(IBriviRelXEvents_OnCreateEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                IBriviRelXEvents_SinkHelper sinkHelper = new IBriviRelXEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
                sinkHelper.m_OnCreateDelegate = value;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The same search and release as remove_OnActivate, matching only the OnCreate field. A
        /// sink made for another event never matches here, because that field is null.
        /// </summary>
        public void remove_OnCreate(IBriviRelXEvents_OnCreateEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            IBriviRelXEvents_SinkHelper sinkHelper = (IBriviRelXEvents_SinkHelper)m_aEventSinkHelpers[index];
                            if (sinkHelper.m_OnCreateDelegate != null && sinkHelper.m_OnCreateDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            else
                            {
                                index++;
                            }
                        }
                        while (index < count);
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The same steps as add_OnActivate, but the handler is stored in the OnDestroy field.
        /// </summary>
        public void add_OnDestroy(IBriviRelXEvents_OnDestroyEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                IBriviRelXEvents_SinkHelper sinkHelper = new IBriviRelXEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
                sinkHelper.m_OnDestroyDelegate = value;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The same as remove_OnActivate, matching on the OnDestroy field; the last removal
        /// releases the connection point.
        /// </summary>
        public void remove_OnDestroy(IBriviRelXEvents_OnDestroyEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            IBriviRelXEvents_SinkHelper sinkHelper = (IBriviRelXEvents_SinkHelper)m_aEventSinkHelpers[index];
                            if (sinkHelper.m_OnDestroyDelegate != null && sinkHelper.m_OnDestroyDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            else
                            {
                                index++;
                            }
                        }
                        while (index < count);
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The same steps as add_OnActivate, but the handler is stored in the OnDeactivate field.
        /// </summary>
        public void add_OnDeactivate(IBriviRelXEvents_OnDeactivateEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                IBriviRelXEvents_SinkHelper sinkHelper = new IBriviRelXEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
                sinkHelper.m_OnDeactivateDelegate = value;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The same as remove_OnActivate, matching on the OnDeactivate field; the last removal
        /// releases the connection point.
        /// </summary>
        public void remove_OnDeactivate(IBriviRelXEvents_OnDeactivateEventHandler value)
        {
            Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < count)
                    {
                        do
                        {
                            IBriviRelXEvents_SinkHelper sinkHelper = (IBriviRelXEvents_SinkHelper)m_aEventSinkHelpers[index];
                            if (sinkHelper.m_OnDeactivateDelegate != null && sinkHelper.m_OnDeactivateDelegate.Equals(value))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if (count <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            else
                            {
                                index++;
                            }
                        }
                        while (index < count);
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException if the object does not implement
        /// IConnectionPointContainer. No connection is made here; that waits for the first add.
        /// </summary>
        public IBriviRelXEvents_EventProvider(object container)
        {
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
        }

        /// <summary>
        /// Dispose detaches everything through Finalize. Because the container is kept, a later add
        /// on this provider would run Init and connect again.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            GC.SuppressFinalize(this);
        }
    }

    internal sealed partial class IBriviRelXEvents_EventProvider
    {
        /// <summary>
        /// These explicit implementations route event add and remove syntax to the named methods
        /// above.
        /// </summary>
        event IBriviRelXEvents_OnActivateEventHandler IBriviRelXEvents_Event.OnActivate
        {
            add { add_OnActivate(value); }
            remove { remove_OnActivate(value); }
        }

        event IBriviRelXEvents_OnCreateEventHandler IBriviRelXEvents_Event.OnCreate
        {
            add { add_OnCreate(value); }
            remove { remove_OnCreate(value); }
        }

        event IBriviRelXEvents_OnDestroyEventHandler IBriviRelXEvents_Event.OnDestroy
        {
            add { add_OnDestroy(value); }
            remove { remove_OnDestroy(value); }
        }

        event IBriviRelXEvents_OnDeactivateEventHandler IBriviRelXEvents_Event.OnDeactivate
        {
            add { add_OnDeactivate(value); }
            remove { remove_OnDeactivate(value); }
        }

        /// <summary>
        /// Detaches every sink still advised and releases the connection point, under the same
        /// lock as add and remove. A failure here is swallowed, so Dispose never throws.
        /// </summary>
        private void Finalize()
        {
            Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint != null)
                {
                    try
                    {
                        // Each remaining sink is unadvised by its cookie before the connection
                        // point itself is released.
                        foreach (IBriviRelXEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                        {
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        }
                        Marshal.ReleaseComObject(m_ConnectionPoint);
                    }
                    catch (Exception)
                    {
                    }
                    // These assignments run even when Unadvise or the release threw, so the
                    // provider always ends disconnected and a later add starts fresh.
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// The delegates are marked ComVisible(false), so they stay managed-only; the control sees only
    /// the sinks, never the delegates.
    /// </summary>
    [ComVisible(false)]
    public delegate void IBriviRelXEvents_OnActivateEventHandler();

    [ComVisible(false)]
    public delegate void IBriviRelXEvents_OnCreateEventHandler();

    [ComVisible(false)]
    public delegate void IBriviRelXEvents_OnDeactivateEventHandler();

    [ComVisible(false)]
    public delegate void IBriviRelXEvents_OnDestroyEventHandler();

    /// <summary>
    /// The values are implicit, marNone 0 and marLetterBox 1. These integers are what travel to and
    /// from the control, so reordering the members would change their meaning.
    /// </summary>
    [Guid("64BD7694-319B-48DE-B8C7-6091D1CF8DD6")]
    public enum TMPAspectRatio
    {
        marNone,
        marLetterBox
    }


    /// <summary>
    /// The values are implicit: afbNone 0, afbSingle 1, afbSunken 2, afbRaised 3. Their order fixes
    /// the integers sent to the control.
    /// </summary>
    [Guid("057F0C6C-942F-43E1-8C1F-3F5B780405A9")]
    public enum TxActiveFormBorderStyle
    {
        afbNone,
        afbSingle,
        afbSunken,
        afbRaised
    }

    /// <summary>
    /// A dual interface, so its members can be called through the vtable or by DispId. The methods
    /// and ids must stay in the same order and numbering as in BriviRelXClass.
    /// </summary>
    [ComImport]
    [Guid("C88D9CB2-6793-4A43-B189-C70658ED11E1")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IBriviRelX
    {
        /// <summary>
        /// A call through the vtable lands on the slot given by declaration position. That is why
        /// GetPosition sits after GetVideoRect here despite its lower DispId.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(201)]
        int SetSN([In][MarshalAs(UnmanagedType.BStr)] string AUseName, [In][MarshalAs(UnmanagedType.BStr)] string ASN, [In][MarshalAs(UnmanagedType.BStr)] string ACS);

        [DispId(202)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Init([In] int AMainVWHwnd, [In] int ASubVWHwnd);

        [DispId(203)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int UnInit();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(204)]
        int SetVideoRenderType([In] int AVRT);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(205)]
        int OpenFile([In][MarshalAs(UnmanagedType.BStr)] string AFileName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(206)]
        int CloseFile();

        [DispId(207)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Play();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(208)]
        int Pause();

        [DispId(209)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Stop();

        [DispId(210)]
        int Volume
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(211)]
        int GetTotalTrack();

        [DispId(212)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetDuration();

        [DispId(213)]
        int AudioTrack
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(215)]
        int GetMediaState();

        [DispId(216)]
        TMPAspectRatio AspectRatioMode
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(217)]
        int SetVideoRatio([In] float AValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(218)]
        int CapImage([In][MarshalAs(UnmanagedType.BStr)] string AFileName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(219)]
        int CheckIsGetPosition();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(220)]
        int SetVideoRect([In] int ALeft, [In] int ATop, [In] int AWidth, [In] int AHeight);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(221)]
        int GetVideoRect([In][Out] ref int ALeft, [In][Out] ref int ATop, [In][Out] ref int AWidth, [In][Out] ref int AHeight);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(214)]
        int GetPosition();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(222)]
        void SetPosition([In] int AValue);

        [DispId(223)]
        TxActiveFormBorderStyle AxBorderStyle
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [DispId(224)]
        uint Color
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(226)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetAudioRenderList();

        [DispId(227)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int SetAudioRender([In] int ADevIndex);
    }

    /// <summary>
    /// This interface shares IBriviRelX's GUID. CoClass lets new BriviRelX() create a
    /// BriviRelXClass, and the result serves both calls and events because it extends IBriviRelX
    /// and IBriviRelXEvents_Event.
    /// </summary>
    [ComImport]
    [Guid("C88D9CB2-6793-4A43-B189-C70658ED11E1")]
    [CoClass(typeof(BriviRelXClass))]
    public interface BriviRelX : IBriviRelX, IBriviRelXEvents_Event
    {
    }

    /// <summary>
    /// ComEventInterface pairs the source interface with the provider type. The runtime creates the
    /// provider with the COM object as its constructor argument and routes this interface's event
    /// accessors to it.
    /// </summary>
    [ComEventInterface(typeof(IBriviRelXEvents), typeof(IBriviRelXEvents_EventProvider))]
    public interface IBriviRelXEvents_Event
    {
        event IBriviRelXEvents_OnActivateEventHandler OnActivate;

        event IBriviRelXEvents_OnCreateEventHandler OnCreate;

        event IBriviRelXEvents_OnDestroyEventHandler OnDestroy;

        event IBriviRelXEvents_OnDeactivateEventHandler OnDeactivate;
    }


}
