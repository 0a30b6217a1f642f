#!/usr/bin/env python3
"""Stand-ins for the serial devices, for running the client with no hardware attached.

Opens one pseudo-terminal per device and links it as /dev/ttyUSB0 and up (run as root):
  UART ToF sensor; USB-to-CAN adapter with two CAN ToF sensors on its bus; guide-rail motor
  controller; two 8-channel UART hubs with ToF sensors that look at the rail's carriage.
It prints which link is which and removes the links when it ends (Ctrl+C or SIGTERM).
Start it before the client, and start the client with stubs/ptyfix.so preloaded:
  python3 stubs/devices.py
  LD_PRELOAD=$PWD/stubs/ptyfix.so xvfb-run -a mono src/bin/Debug/net48/CyvoVia.exe
Lines typed on its standard input unplug and replug a device (its link and pty go away and come
back, for the lost-port handling): "unplug NAME" / "plug NAME", NAME one of uart can motor hub1 hub2.
Baud rate and parity do not matter on a pty; every device ignores bytes that are not a valid
command for it, as the client's auto-connects send every protocol to every port.
Python 3 standard library only.
"""
import binascii, fcntl, math, os, random, select, signal, struct, sys, termios, time, tty

END = 500 * 10000 // 3     # rail length in motor pulses: 10000 pulses per 3 cm, 500 cm
SPEED = 100000             # motor pulses per second
START_OFFSET = 1000        # mm from the hub sensors to the carriage at the termination end (revise window default)


def crc(b):
    return binascii.crc_hqx(bytes(b), 0xFFFF)     # CRC-16 0x1021, start 0xFFFF, as CRCClass/CRC16Util


def frames(buf, head, size, ok):
    """Takes the complete valid frames out of buf; bytes that start none are dropped."""
    out = []
    while True:
        i = buf.find(head)
        if i < 0:
            del buf[:-1]
            return out
        del buf[:i]
        n = size(buf)
        if n is None or len(buf) < n:
            return out
        if ok(buf[:n]):
            out.append(bytes(buf[:n]))
            del buf[:n]
        else:
            del buf[:1]


def uart_frame(p):           # 0x0A, n, payload, CRC-16 of the payload big-endian
    p = bytes(p) + struct.pack('>H', crc(p))
    return bytes([0x0A, len(p)]) + p


def can_packet(k, d):        # adapter -> host: AA 55 03, identifier word, length, data reversed in 11..18
    w = (k['fid'] & 0x1FFFFFFF) << 3 | 4 if k['ext'] else (k['fid'] & 0x7FF) << 21
    p = b'\xAA\x55\x03' + struct.pack('>II', w, 8) + d[::-1] + bytes(9)
    return p + bytes([sum(p) & 0xFF, 0x88])


MISC = dict(base=2500, toff=0, doff=0, p1=0, p2=0, sens=100, prof=0xFF, mag=50, over=8000)
# setter command: (field, format); the value follows a sub-command byte, except 0x38/0x3D on CAN
SETTERS = {0x38: ('doff', '>h'), 0x37: ('toff', '>h'), 0x3D: ('sens', '>h'), 0x42: ('mag', '>H'),
           0x43: ('over', '>H'), 0x34: ('p1', '>i'), 0x35: ('p2', '>i')}


class Sensor:
    """A ToF sensor (UART or, with can= its CAN parameters, CAN). It measures target() mm with a
    distance-dependent error of -15..-45 mm that its non-linear table corrects once calibrated:
    table[reading cm / step] holds (real - reading) in cm and is added to the reading."""

    def __init__(s, n, target, can=None):
        s.n, s.target, s.can, s.can0 = n, target, can, dict(can or {})
        s.uuid = bytes((n * 53 + i * 29) & 0xFF for i in range(16))
        s.p, s.user, s.fact = dict(MISC), dict(MISC), dict(MISC)
        s.table, s.pend, s.step, s.stream, s.seen = bytearray(128), bytearray(128), 10, 0, 0

    def temp(s):             # AFE temperature in 1/100 degC
        return int(3500 + 100 * math.sin(time.time() / 30))

    def sample(s):           # distance, intensity mantissa and exponent, ambient IR, accuracy
        p, d = s.p, s.target()
        m = d - 30 - 15 * math.sin(d / 400 + s.n) + random.gauss(0, 1.5) + p['doff']
        if p['prof'] == 0xFF:                 # parameter profile loaded: temperature and table corrections
            dt = (s.temp() + p['toff'] - p['base']) / 100
            m += p['p1'] / 1e4 * dt + p['p2'] / 1e4 * dt * dt
            i = int(m) // 10 // max(s.step, 1)
            if 0 <= i < 128:
                m += ((s.table[i] ^ 0x80) - 0x80) * 10
        inten = p['sens'] / 100 * 2e6 / max(d, 100) ** 2
        if inten < p['mag'] / 1000 or not 0 < m <= min(p['over'], 65535):
            m = 0
        v, e = int(inten * 10000), 0
        while v > 0xFFFF:
            v, e = v >> 1, e + 1
        return struct.pack('>HHBBH', int(m), v, e, 20, min(int(d / 50), 0xFFFF))

    def misc(s):
        p = s.p
        return struct.pack('>HhhiiiHhBHHH', p['base'], p['toff'], p['doff'], p['p1'], p['p2'], 100, 1000,
                           p['sens'], p['prof'], s.temp(), p['mag'], p['over'])

    def due(s):              # continuous mode: is the next sample due?
        now = time.time()
        if s.stream and now >= s.stream:
            s.stream = now + 0.02 * max(1, s.can['div'] if s.can else 1)
            return True
        return False

    def cmd(s, c, a):
        """Command c with argument bytes a (6); returns the reply payload, or None for no reply."""
        p, can = s.p, s.can is not None
        if c in SETTERS:
            k, f = SETTERS[c]
            p[k] = struct.unpack_from(f, a, 0 if can and c in (0x38, 0x3D) else 1)[0]
        elif c == 0x3E:
            p['prof'] = 0xFF if a[0] == 0xFF else 0
        elif c in (0x18, 0x33):               # save user / factory settings
            setattr(s, 'user' if c == 0x18 else 'fact', dict(p))
        elif c in (0x17, 0x16):               # restore user / factory settings
            s.p = dict(s.user if c == 0x17 else s.fact)
        elif c == 0x30:
            s.stream = 0
        elif c == 0x24:
            s.stream = time.time()
            return None
        elif c == 0x22:
            return s.sample() if can else bytes([0, 0, 1]) + s.sample()
        elif c == 0x2E:
            return b'\xB0' + s.uuid + bytes([24, 5, 20, 1, 2])
        elif c == 0x3F and (can or a[0] == 1):
            t = struct.pack('>H', s.temp())
            return b'\x01' + t if can else t
        elif c == (0xE0 if can else 0x3F):
            return s.misc().ljust(40 if can else 29, b'\0')
        elif can:
            return s.can_cmd(c, a)
        elif c == 0x47 and a[0] == 0xB0 and a[1] < 128:
            s.pend[a[1]] = a[3]               # table entry, active after 0x47 0xB1
        elif c == 0x47 and a[0] == 0xB1:
            s.table[:] = s.pend
        elif c == 0x46:
            return bytes(s.table)
        elif c == 0x49:
            s.table, s.pend = bytearray(128), bytearray(128)
        elif c == 0x50:
            s.step = a[0]
        elif c == 0x51:
            return bytes([s.step])
        else:
            return None
        return b'\x01'

    def can_cmd(s, c, a):
        k, v32 = s.can, struct.unpack_from('>I', a)[0]
        if c == 0xFF:                         # 0xB0 search, 0xA0 restore CAN factory, else set sensor ID
            if a[1] == 0xA0:
                s.can = dict(s.can0)
            elif a[1] != 0xB0:
                k['id'] = a[0] & 15
        elif c == 0xFE:
            return bytes([1, 2, 0])
        elif c == 0xF7:
            return struct.pack('>BBBBIIB', k['ext'], k['term'], k['start'], k['heat'], k['to'], k['fid'], k['div'])
        elif c in (0xFD, 0xFB, 0xF9, 0xF8, 0xF6):
            k[{0xFD: 'heat', 0xFB: 'ext', 0xF9: 'start', 0xF8: 'term', 0xF6: 'div'}[c]] = a[0]
        elif c in (0xFC, 0xFA):
            k['fid' if c == 0xFC else 'to'] = v32
        else:
            return None
        return b'\x01'

    def records(s, c, p, k):  # a CAN reply: 5 payload bytes per frame after ID/sequence, command, 0
        return b''.join(can_packet(k, bytes([k['id'] << 4 | i // 5, c, 0]) + p[i:i + 5].ljust(5, b'\0'))
                        for i in range(0, len(p), 5))


class Uart:
    """A UART sensor (115200 8N1), or with hub=True an 8-channel UART hub: 0xE1 picks the channel,
    other commands reach the sensor on it; a channel without a sensor does not answer."""

    def __init__(s, sensors, hub=False):
        s.sensors, s.hub, s.ch = sensors, hub, 1      # hubs start on channel 1, left empty: UART auto-connect finds the UART sensor

    def feed(s, buf):
        out = b''
        for f in frames(buf, b'\x0A', lambda b: 10, lambda f: crc(f[:8]) == f[8] << 8 | f[9]):
            c, a = f[1], f[2:8]
            if s.hub and c == 0xE1 and 1 <= a[0] <= 8:
                s.ch, r = a[0], bytes([1, a[0]])
            elif s.hub and c == 0xE2:
                r = bytes([0xB0, s.ch])
            else:
                r = s.sensors[s.ch].cmd(c, a) if s.ch in s.sensors else None
            if r is not None:
                out += uart_frame(r)
        return out

    def tick(s):             # streams of the channels not switched through go nowhere
        x = s.sensors.get(s.ch)
        return uart_frame(bytes([0, 0, 2]) + x.sample()) if x and x.due() else b''


class Adapter:
    """USB-to-CAN adapter (460800 8N1, 30-byte packets 55 AA cmd ... sum 88) with CAN sensors on
    its bus. Data byte 0 = sensor ID << 4 (0xF0: all); the sensor addressed last answers first."""

    def __init__(s, bus):
        s.bus = bus

    def feed(s, buf):
        out = b''
        for f in frames(buf, b'\x55\xAA', lambda b: 30, lambda f: f[29] == 0x88 and sum(f[:28]) & 0xFF == f[28]):
            if f[2] != 3:                     # 0x01 bit timing, 0x05 error-counter reset: no answer
                continue
            d, to = f[18:10:-1], f[18] >> 4
            hit = sorted(s.bus, key=lambda x: -x.seen) if to == 15 else [x for x in s.bus if x.can['id'] == to]
            for x in hit:
                if to != 15:
                    x.seen = time.time()
                old = dict(x.can)
                r = x.cmd(d[1], d[2:8])
                if r is not None:             # the factory restore answers with the old identity
                    out += x.records(d[1], r, old if d[1] == 0xFF and d[3] == 0xA0 else x.can)
        return out

    def tick(s):
        return b''.join(x.records(0x24, x.sample(), x.can) for x in s.bus if x.due())


class Motor:
    """Guide-rail stepper controller, device ID 21047 (115200 or 921600 8E1): frames F6 6F len
    (addr ack cmd args) crc_lo crc_hi 6F F6. Position = pulses from the termination end (switch 1,
    where the hub sensors sit); MOTO_DIR_UP (1) runs away from it toward the origin end (switch 0),
    as the revise window's runs expect. A switch reads 0 at its end. Runs take time."""

    def __init__(s):
        s.pos = s.goal = END / 2
        s.t = time.time()

    def at(s):               # position now, moving toward goal at SPEED
        now, d = time.time(), s.goal - s.pos
        m, s.t = SPEED * (now - s.t), now
        s.pos = s.goal if abs(d) <= m else s.pos + math.copysign(m, d)
        return s.pos

    def feed(s, buf):
        out = b''
        for f in frames(buf, b'\xF6\x6F', lambda b: (b[2] + 7 if b[2] < 32 else 1) if len(b) > 2 else None,
                        lambda f: f[-2:] == b'\x6F\xF6' and crc(f[3:-4]) == f[-4] | f[-3] << 8):
            q, pos, r = f[3:-4], s.at(), b''
            c, a = q[2], q[3:]
            if c == 1:
                r = struct.pack('<H', 21047)
            elif c == 2 and len(a) >= 5:      # run: direction, pulses
                n = struct.unpack_from('<I', a, 1)[0]
                s.goal = min(END, pos + n) if a[0] else max(0, pos - n)
            elif c == 3:                      # state: pulses still to run
                r = struct.pack('<i', int(abs(s.goal - pos)))
            elif c in (4, 6, 7):              # stop, run to origin, run to termination
                s.goal = {4: pos, 6: END, 7: 0}[c]
            elif c == 8 and a:                # switch state: 1 termination, 0 origin
                r = bytes([0 if pos == (0 if a[0] else END) else 1])
            elif c != 5:                      # 5: PWM period, acknowledged only
                continue
            q = bytes([q[0], 1, c]) + r
            out += b'\xF6\x6F' + bytes([len(q)]) + q + struct.pack('<H', crc(q)) + b'\x6F\xF6'
        return out

    def tick(s):
        return b''


class Port:
    """A pty linked as /dev/ttyUSBn. We hold the slave open too, so the device lives on while the
    client closes and reopens it; output that piles up unread is dropped."""

    def __init__(s, name, what, dev, link):
        s.name, s.what, s.dev, s.link, s.buf, s.m = name, what, dev, link, bytearray(), None

    def plug(s):
        s.m, s.sl = os.openpty()
        tty.setraw(s.sl)
        os.set_blocking(s.m, False)
        if os.path.islink(s.link):
            os.remove(s.link)
        os.symlink(os.ttyname(s.sl), s.link)
        print('%s -> %s  %-6s %s' % (s.link, os.ttyname(s.sl), s.name, s.what), flush=True)

    def unplug(s):
        if s.m is not None:
            if os.path.islink(s.link):
                os.remove(s.link)
            os.close(s.m)
            os.close(s.sl)
            s.m, s.buf = None, bytearray()
            print(s.link, 'unplugged', flush=True)

    def write(s, b):
        if s.m is None or not b:
            return
        if struct.unpack('i', fcntl.ioctl(s.sl, termios.TIOCINQ, b'\0' * 4))[0] > 2048:
            termios.tcflush(s.sl, termios.TCIFLUSH)
        try:
            os.write(s.m, b)
        except OSError:
            pass


def main():
    motor = Motor()
    rail = lambda: START_OFFSET + motor.at() * 0.003           # carriage distance in mm
    can = lambda i, fid: dict(id=i, ext=0, fid=fid, term=0xFF, start=0, heat=0, to=1000, div=1)
    wave = lambda base: lambda: base + 20 * math.sin(time.time() / 3)
    devs = [('uart', 'UART sensor', Uart({1: Sensor(1, wave(1500))})),
             ('can', 'USB-to-CAN adapter: sensor ID 1 frame 0x101, sensor ID 2 frame 0x202',
              Adapter([Sensor(2, wave(800), can(1, 0x101)), Sensor(3, wave(2500), can(2, 0x202))])),
             ('motor', 'guide-rail motor controller', motor),
             ('hub1', 'UART hub, sensors on channels 2 3 6', Uart({c: Sensor(10 + c, rail) for c in (2, 3, 6)}, True)),
             ('hub2', 'UART hub, sensors on channels 4 7', Uart({c: Sensor(20 + c, rail) for c in (4, 7)}, True))]
    n, found = 0, []
    for name, what, dev in devs:
        while os.path.exists('/dev/ttyUSB%d' % n) and not os.path.islink('/dev/ttyUSB%d' % n):
            n += 1                            # a real device has this name
        found.append(Port(name, what, dev, '/dev/ttyUSB%d' % n))
        n += 1
    ports = {p.name: p for p in found}
    signal.signal(signal.SIGTERM, lambda *a: sys.exit(0))
    use_stdin = True
    try:
        for p in found:
            p.plug()
        while True:
            fds = [p.m for p in found if p.m is not None] + ([0] if use_stdin else [])
            ready = select.select(fds, [], [], 0.01)[0]
            for p in found:
                if p.m is not None and p.m in ready:
                    try:
                        p.buf += os.read(p.m, 4096)
                    except OSError:
                        continue
                    p.write(p.dev.feed(p.buf))
            if 0 in ready:
                text = os.read(0, 1024).decode(errors='replace')
                use_stdin = text != ''
                for w in (line.split() for line in text.splitlines()):
                    if len(w) == 2 and w[0] == 'unplug' and w[1] in ports:
                        ports[w[1]].unplug()
                    elif len(w) == 2 and w[0] == 'plug' and w[1] in ports:
                        if ports[w[1]].m is None:
                            ports[w[1]].plug()
                    elif w:
                        print('unplug NAME / plug NAME, NAME one of', ' '.join(ports), flush=True)
            for p in found:
                p.write(p.dev.tick())
    except KeyboardInterrupt:
        pass
    finally:
        for p in found:
            p.unplug()


if __name__ == '__main__':
    main()
