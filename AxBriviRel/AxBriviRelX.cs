/*
 * Wraps a COM media-player ActiveX control in a Windows Forms AxHost so .NET code can call it
 * through typed members. AxHost calls AttachInterfaces to store the COM interface in `ocx`, and
 * every property and method then forwards to that field, throwing InvalidActiveXStateException
 * while it is null. CreateSink connects an AxBriviRelXEventMulticaster to the control's event
 * interface, and DetachSink disconnects it through the stored cookie. COM event callbacks reach
 * the multicaster, which calls the host's internal Raise methods, which invoke whatever handlers
 * were added through the public events.
 */
namespace AxBriviRel
{
    using System.Runtime.InteropServices;
    using System;
    using System.Drawing;
    using AxHost = System.Windows.Forms.AxHost;


    /// <summary>
    /// The class id in ClsidAttribute matches the string given to the base constructor; AxHost uses
    /// it to find and create the COM object.
    /// </summary>
    [System.ComponentModel.DesignTimeVisible(true)]
    [AxHost.ClsidAttribute("{4590229d-5a04-4924-aa21-1625f75b7d3d}")]
    public class AxBriviRelX : AxHost
    {
        /// <summary>
        /// Set only by AttachInterfaces. It stays null until then, or if the cast there fails, and
        /// every member below checks it before forwarding.
        /// </summary>
        private BriviRel.IBriviRelX ocx;
        /// <summary>
        /// Created in CreateSink and held here for as long as the connection point is connected, so
        /// the sink object the control calls back into stays referenced.
        /// </summary>
        private AxBriviRelXEventMulticaster eventMulticaster;
        /// <summary>
        /// Handle for the event connection made in CreateSink; DetachSink disconnects through it.
        /// It is null if CreateSink never succeeded.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;
        /// <summary>
        /// Backing delegates for the four events. Each is null while no handler is attached, which
        /// the Raise methods check before invoking.
        /// </summary>
        private System.EventHandler OnActivateEvent;
        private System.EventHandler OnCreateEvent;
        private System.EventHandler OnDestroyEvent;
        private System.EventHandler OnDeactivateEvent;
        /// <summary>
        /// Passes the control's class id to AxHost, which creates the underlying COM object from
        /// it.
        /// </summary>
        public AxBriviRelX() :
                base("4590229d-5a04-4924-aa21-1625f75b7d3d")
        {
        }

        /// <summary>
        /// Hidden serialization keeps the designer from writing this value into generated
        /// initialization code, so it is only set at run time.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [DispId(210)]
        public virtual int Volume
        {
            // The getter and setter both check `ocx` first, because the COM interface exists only
            // after AttachInterfaces. Calling this before the control is created, or after a
            // failed cast, throws InvalidActiveXStateException naming the property and the kind of
            // access.
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Volume", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Volume;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Volume", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Volume = value;
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [DispId(213)]
        public virtual int AudioTrack
        {
            // Same guard-then-forward pattern as Volume; the int is passed to the control
            // unchanged, with no range check on this side.
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AudioTrack", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AudioTrack;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AudioTrack", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AudioTrack = value;
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [DispId(216)]
        public virtual BriviRel.TMPAspectRatio AspectRatioMode
        {
            // The enum type comes from the control's type library, so values pass straight through
            // without conversion.
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AspectRatioMode", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AspectRatioMode;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AspectRatioMode", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AspectRatioMode = value;
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [DispId(223)]
        public virtual BriviRel.TxActiveFormBorderStyle AxBorderStyle
        {
            // Forwarded like the other properties; the enum type is the control's own.
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AxBorderStyle", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AxBorderStyle;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AxBorderStyle", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AxBorderStyle = value;
            }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [DispId(224)]
        [ComAliasName("System.UInt32")]
        public virtual System.Drawing.Color Color
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Color", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // AxHost.GetColorFromOleColor converts the OLE color value into a
                // System.Drawing.Color.
                return AxHost.GetColorFromOleColor(this.ocx.Color);
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Color", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The reverse conversion, GetOleColorFromColor, turns the Color into the OLE form
                // before it is stored.
                this.ocx.Color = AxHost.GetOleColorFromColor(value);
            }
        }

        public event System.EventHandler OnActivate
        {
            // Synchronized locks on this instance, so concurrent add and remove calls cannot lose
            // each other's updates to the backing delegate.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // Delegate.Combine with a null current value just returns the new handler, so the
                // first subscription needs no special case.
                this.OnActivateEvent = ((System.EventHandler)(System.Delegate.Combine(this.OnActivateEvent, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                // Delegate.Remove returns the list unchanged if the handler was never added, and
                // returns null once the last handler is removed.
                this.OnActivateEvent = ((System.EventHandler)(System.Delegate.Remove(this.OnActivateEvent, value)));
            }
        }

        public event System.EventHandler OnCreate
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.OnCreateEvent = ((System.EventHandler)(System.Delegate.Combine(this.OnCreateEvent, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.OnCreateEvent = ((System.EventHandler)(System.Delegate.Remove(this.OnCreateEvent, value)));
            }
        }

        public event System.EventHandler OnDestroy
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.OnDestroyEvent = ((System.EventHandler)(System.Delegate.Combine(this.OnDestroyEvent, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.OnDestroyEvent = ((System.EventHandler)(System.Delegate.Remove(this.OnDestroyEvent, value)));
            }
        }

        public event System.EventHandler OnDeactivate
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.OnDeactivateEvent = ((System.EventHandler)(System.Delegate.Combine(this.OnDeactivateEvent, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.OnDeactivateEvent = ((System.EventHandler)(System.Delegate.Remove(this.OnDeactivateEvent, value)));
            }
        }

        /// <summary>
        /// Forwards the three strings unchanged and returns the control's int result; the wrapper
        /// does not interpret it.
        /// </summary>
        public virtual int SetSN(string aUseName, string aSN, string aCS)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SetSN", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.SetSN(aUseName, aSN, aCS);
        }

        /// <summary>
        /// Both arguments are passed as int, so a caller holding IntPtr values must convert them
        /// before calling.
        /// </summary>
        public virtual int Init(int aMainVWHwnd, int aSubVWHwnd)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Init", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.Init(aMainVWHwnd, aSubVWHwnd);
        }

        /// <summary>
        /// Forwards to the control and returns its int result without inspecting it.
        /// </summary>
        public virtual int UnInit()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("UnInit", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.UnInit();
        }

        public virtual int SetVideoRenderType(int aVRT)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SetVideoRenderType", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.SetVideoRenderType(aVRT);
        }

        /// <summary>
        /// The file name string goes to the control unchanged; the returned int is the control's
        /// own result.
        /// </summary>
        public virtual int OpenFile(string aFileName)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("OpenFile", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.OpenFile(aFileName);
        }

        public virtual int CloseFile()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("CloseFile", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.CloseFile();
        }

        /// <summary>
        /// Play, Pause and Stop each forward with no local state, so any order rules between
        /// OpenFile, Play and CloseFile are enforced only inside the control.
        /// </summary>
        public virtual int Play()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Play", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.Play();
        }

        public virtual int Pause()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Pause", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.Pause();
        }

        public virtual int Stop()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Stop", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.Stop();
        }

        /// <summary>
        /// Like the other Get methods, this returns whatever int the control reports; no caching
        /// happens here.
        /// </summary>
        public virtual int GetTotalTrack()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetTotalTrack", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetTotalTrack();
        }

        public virtual int GetDuration()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetDuration", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetDuration();
        }

        public virtual int GetMediaState()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetMediaState", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetMediaState();
        }

        /// <summary>
        /// The float goes to the control as is.
        /// </summary>
        public virtual int SetVideoRatio(float aValue)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SetVideoRatio", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.SetVideoRatio(aValue);
        }

        /// <summary>
        /// The file name is handed to the control unchanged; the wrapper writes nothing itself.
        /// </summary>
        public virtual int CapImage(string aFileName)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("CapImage", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.CapImage(aFileName);
        }

        public virtual int CheckIsGetPosition()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("CheckIsGetPosition", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.CheckIsGetPosition();
        }

        public virtual int SetVideoRect(int aLeft, int aTop, int aWidth, int aHeight)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SetVideoRect", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.SetVideoRect(aLeft, aTop, aWidth, aHeight);
        }

        /// <summary>
        /// The four values are passed by reference, so whatever the control writes into them comes
        /// back in the caller's variables along with the int result.
        /// </summary>
        public virtual int GetVideoRect(ref int aLeft, ref int aTop, ref int aWidth, ref int aHeight)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetVideoRect", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetVideoRect(ref aLeft, ref aTop, ref aWidth, ref aHeight);
        }

        public virtual int GetPosition()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetPosition", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetPosition();
        }

        /// <summary>
        /// Unlike most methods here, this returns void because the underlying interface call
        /// returns nothing.
        /// </summary>
        public virtual void SetPosition(int aValue)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SetPosition", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetPosition(aValue);
        }

        /// <summary>
        /// The public name differs from the interface member: this calls GetAudioRenderList and
        /// returns its string as is.
        /// </summary>
        public virtual string GetAudioDevices()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetAudioDevices", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetAudioRenderList();
        }

        /// <summary>
        /// Forwards the index to the interface member SetAudioRender; no bounds check is made here.
        /// </summary>
        public virtual int SetAudioDevice(int aDevIndex)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SetAudioDevice", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.SetAudioRender(aDevIndex);
        }

        /// <summary>
        /// Uses `ocx` as the event source, so it depends on AttachInterfaces having set it. Any
        /// exception while building the sink or connecting is caught and discarded, and the events
        /// then never fire.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxBriviRelXEventMulticaster(this);
                // Connects the multicaster to the control's connection point for IBriviRelXEvents;
                // the cookie is kept so DetachSink can undo it.
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(BriviRel.IBriviRelXEvents));
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// If CreateSink never connected, `cookie` is null. The exception from calling Disconnect
        /// is caught and discarded, so detaching never throws.
        /// </summary>
        protected override void DetachSink()
        {
            try
            {
                this.cookie.Disconnect();
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// GetOcx returns the created COM object, and the cast asks it for IBriviRelX. If that
        /// fails, the exception is discarded and `ocx` stays null, so later member calls throw
        /// InvalidActiveXStateException.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                this.ocx = ((BriviRel.IBriviRelX)(this.GetOcx()));
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Called only by the multicaster. It does nothing when no handler is attached, and
        /// otherwise passes the sender and arguments through to every subscribed handler.
        /// </summary>
        internal void RaiseOnOnActivate(object sender, System.EventArgs e)
        {
            if ((this.OnActivateEvent != null))
            {
                this.OnActivateEvent(sender, e);
            }
        }

        /// <summary>
        /// Same null check as RaiseOnOnActivate, applied to the create event.
        /// </summary>
        internal void RaiseOnOnCreate(object sender, System.EventArgs e)
        {
            if ((this.OnCreateEvent != null))
            {
                this.OnCreateEvent(sender, e);
            }
        }

        /// <summary>
        /// Same pattern for the destroy event.
        /// </summary>
        internal void RaiseOnOnDestroy(object sender, System.EventArgs e)
        {
            if ((this.OnDestroyEvent != null))
            {
                this.OnDestroyEvent(sender, e);
            }
        }

        /// <summary>
        /// Same pattern for the deactivate event.
        /// </summary>
        internal void RaiseOnOnDeactivate(object sender, System.EventArgs e)
        {
            if ((this.OnDeactivateEvent != null))
            {
                this.OnDeactivateEvent(sender, e);
            }
        }
    }

    /// <summary>
    /// ClassInterfaceType.None means COM sees only the implemented IBriviRelXEvents interface,
    /// which is what the connection point calls into.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxBriviRelXEventMulticaster : BriviRel.IBriviRelXEvents
    {

        /// <summary>
        /// The host whose Raise methods each callback forwards to. It is set once in the
        /// constructor.
        /// </summary>
        private AxBriviRelX parent;

        public AxBriviRelXEventMulticaster(AxBriviRelX parent)
        {
            this.parent = parent;
        }
        /// <summary>
        /// Each callback takes no COM arguments. It forwards to the parent with the parent as
        /// sender and a new EventArgs, so handlers see the AxHost rather than this sink.
        /// </summary>
        public virtual void OnActivate()
        {
            this.parent.RaiseOnOnActivate(this.parent, new System.EventArgs());
        }

        /// <summary>
        /// Forwards to RaiseOnOnCreate in the same way.
        /// </summary>
        public virtual void OnCreate()
        {
            this.parent.RaiseOnOnCreate(this.parent, new System.EventArgs());
        }

        /// <summary>
        /// Forwards to RaiseOnOnDestroy in the same way.
        /// </summary>
        public virtual void OnDestroy()
        {
            this.parent.RaiseOnOnDestroy(this.parent, new System.EventArgs());
        }

        /// <summary>
        /// Forwards to RaiseOnOnDeactivate in the same way.
        /// </summary>
        public virtual void OnDeactivate()
        {
            this.parent.RaiseOnOnDeactivate(this.parent, new System.EventArgs());
        }
    }

}
