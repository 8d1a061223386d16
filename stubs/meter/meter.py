#!/usr/bin/env python3
"""Meter stand-in: a plain replacement for the flow computer (a device that cannot be had here).

It opens a pseudo-terminal, sets it raw (VMIN=0, VTIME=0) and links the port name it is given
(default COM4:) in the current folder to it, then answers Modbus RTU on that line:
function 3 (read) and 16 (write) for its own unit id (register 2551), with the Modbus CRC.
A bad CRC or another unit id gets no answer; a write to unit 0 (broadcast) is done without one.
A request that reaches past register 9999 gets exception reply 2 (illegal data address).
It keeps a register bank loaded from a data file (meter.txt beside it) and keeps what is written.
Writing an index to a log's request register puts that record in the log's row registers, a blank
record after the last one; reads at 801..920 answer custom-data packets. While register 2368 holds 0
(32-bit floats), counts at 7000..7999 are 32-bit registers. It lists itself for the Bluetooth
stand-in in bluetooth-devices.txt in the current folder (address, name, serial line path).

    python3 meter.py [--port COM4:] [--data meter.txt] [--name METERID] [--address HEX]
"""
import argparse, atexit, os, pty, select, signal, struct, sys, termios, time, tty

HERE = os.path.dirname(os.path.abspath(__file__))
DEVICE_LIST = "bluetooth-devices.txt"
UNIT_ID, FLOAT_SIZE, FLOAT_ORDER, METER_ID, VARIABLE_NUMBER = 2551, 2368, 2369, 2631, 2663
CUSTOM_FIRST, CUSTOM_LAST, MAX_WORDS, MAP_END = 801, 920, 127, 10000


def crc16(data):
    crc = 0xFFFF
    for byte in data:
        crc ^= byte
        for _ in range(8):
            crc = (crc >> 1) ^ 0xA001 if crc & 1 else crc >> 1
    return bytes((crc & 0xFF, crc >> 8))


def words32(value):
    return list(struct.unpack(">HH", struct.pack(">i", int(value))))


class Meter:
    def __init__(self, path):
        self.bank = {}      # register address -> 16-bit word
        self.logs = {}      # request register -> (column addresses, records)
        self.samples = []   # custom data samples: date, time, var1..var4
        log = None
        for line in open(path):
            parts = line.split("#")[0].split()
            if not parts:
                continue
            if parts[0] == "log":
                log = ([int(a) for a in parts[2:]], [])
                self.logs[int(parts[1])] = log
            elif parts[0] == "record":
                log[1].append([int(v) for v in parts[1:]])
            elif parts[0] == "sample":
                self.samples.append([int(v) for v in parts[1:]])
            else:
                self.set(int(parts[0]), parts[1], " ".join(parts[2:]))

    def set(self, address, kind, value):
        if kind == "int16":
            words = [int(value) & 0xFFFF]
        elif kind == "int32":
            words = words32(value)
        elif kind == "float":
            words = list(struct.unpack(">HH", struct.pack(">f", float(value))))
            if self.bank.get(FLOAT_ORDER) == 1:
                words.reverse()
        else:  # text in the given number of registers, two characters each
            count, text = value.split(" ", 1) if " " in value else (value, "")
            data = text.encode("ascii")[: 2 * int(count)].ljust(2 * int(count), b"\0")
            words = list(struct.unpack(">%dH" % int(count), data))
        for i, word in enumerate(words):
            self.bank[address + i] = word

    def words_per_count(self, address):
        wide = self.bank.get(FLOAT_SIZE) == 0 and 7000 <= address <= 7999
        return 2 if wide else 1

    def read(self, address, words):
        if CUSTOM_FIRST <= address <= CUSTOM_LAST:
            return self.custom_packet(address - CUSTOM_FIRST, words)
        return [self.bank.get(address + i, 0) for i in range(words)]

    def write(self, address, words):
        for i, word in enumerate(words):
            self.bank[address + i] = word
        if address in self.logs:
            columns, records = self.logs[address]
            index = self.bank[address]
            record = records[index - 1] if 1 <= index <= len(records) else [0] * len(columns)
            for column, value in zip(columns, record):
                self.bank[column], self.bank[column + 1] = words32(value)

    def custom_packet(self, packet, words):
        """Samples of date, time and the first N variables (N from register 2663), as many whole
        samples as one read holds; zeros past the last sample."""
        variables = max(1, min(4, self.bank.get(VARIABLE_NUMBER, 1)))
        per_packet = MAX_WORDS // (2 * (2 + variables))
        data = []
        for sample in self.samples[packet * per_packet:(packet + 1) * per_packet]:
            for value in sample[: 2 + variables]:
                data += words32(value)
        return (data + [0] * words)[:words]

    def answer(self, frame):
        """The reply to one request with a good CRC, or None."""
        unit, function, address, count = frame[0], frame[1], *struct.unpack(">HH", frame[2:6])
        if unit != self.bank.get(UNIT_ID) and not (unit == 0 and function == 16):
            return None
        words = count * self.words_per_count(address)
        if address + words > MAP_END:  # past the register map: exception 2, illegal data address
            reply = bytes((unit, function | 0x80, 2))
        elif function == 3:
            data = struct.pack(">%dH" % words, *self.read(address, words))
            reply = bytes((unit, 3, len(data))) + data
        else:
            data = frame[7:7 + frame[6]]
            self.write(address, list(struct.unpack(">%dH" % (len(data) // 2), data)))
            if unit == 0:
                return None
            reply = frame[:6]
        return reply + crc16(reply)


def frame_length(buffer):
    if len(buffer) >= 2 and buffer[1] == 3:
        return 8
    if len(buffer) >= 7 and buffer[1] == 16:
        return 9 + buffer[6]
    return None if len(buffer) < 7 else -1


def main():
    parser = argparse.ArgumentParser(description="Modbus RTU flow computer stand-in")
    parser.add_argument("--port", default="COM4:")
    parser.add_argument("--data", default=os.path.join(HERE, "meter.txt"))
    parser.add_argument("--name", help="meter id, also the name it is listed under")
    parser.add_argument("--address", default="00A0F1%06X" % os.getpid())
    args = parser.parse_args()

    meter = Meter(args.data)
    if args.name:
        meter.set(METER_ID, "text", "4 " + args.name)
    name = args.name or struct.pack(">4H", *meter.read(METER_ID, 4)).rstrip(b"\0").decode()

    master, slave = pty.openpty()
    tty.setraw(slave)
    attributes = termios.tcgetattr(slave)
    attributes[6][termios.VMIN], attributes[6][termios.VTIME] = 0, 0
    termios.tcsetattr(slave, termios.TCSANOW, attributes)
    line = os.ttyname(slave)
    if os.path.lexists(args.port):
        os.remove(args.port)
    os.symlink(line, args.port)
    entry = "%s %s %s\n" % (args.address, name.replace(" ", "_"), line)
    with open(DEVICE_LIST, "a") as listing:
        listing.write(entry)

    def clean_up():
        if os.path.islink(args.port) and os.readlink(args.port) == line:
            os.remove(args.port)
        if os.path.exists(DEVICE_LIST):
            kept = [l for l in open(DEVICE_LIST) if l != entry]
            with open(DEVICE_LIST, "w") as listing:
                listing.writelines(kept)
    atexit.register(clean_up)
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    print("meter %s on %s (%s)" % (name, args.port, line), flush=True)

    buffer, last = b"", time.time()
    try:
        while True:
            if select.select([master], [], [], 0.2)[0]:
                buffer += os.read(master, 512)
                last = time.time()
            elif buffer and time.time() - last > 0.3:
                buffer = b""  # an incomplete request is dropped
            length = frame_length(buffer)
            while length is not None:
                if length < 0:
                    buffer = b""
                    break
                if len(buffer) < length:
                    break
                frame, buffer = buffer[:length], buffer[length:]
                if crc16(frame[:-2]) == frame[-2:]:
                    reply = meter.answer(frame)
                    if reply:
                        os.write(master, reply)
                else:
                    buffer = b""
                length = frame_length(buffer)
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    main()
