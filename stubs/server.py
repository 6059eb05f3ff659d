#!/usr/bin/python3
# Stand-in for the distribution server http://downloads.example/ on 127.0.0.1: serves the folder ROOT
# (ROOT/RELEASE, with SP/ and BT/) to requests made through it as a proxy (http_proxy, or the PROXY
# values in the registry). Usage: server.py ROOT PORTFILE; it writes the port it got into PORTFILE.
import http.server, os, sys, urllib.parse


class Handler(http.server.SimpleHTTPRequestHandler):
    def translate_path(self, path):
        return super().translate_path(urllib.parse.urlsplit(path).path)

    def list_directory(self, path):
        # one <a href="name"> a line, the size last on the line, as DVD Generator reads the index
        lines = []
        for name in sorted(os.listdir(path)):
            full = os.path.join(path, name)
            if os.path.isdir(full):
                lines.append('<a href="%s/">%s/</a> -' % (name, name))
                continue
            size = os.path.getsize(full)
            shown = '%.1fM' % (size / 1048576) if size >= 1048576 else '%dK' % (size // 1024) if size >= 1024 else str(size)
            lines.append('<a href="%s">%s</a> %s' % (name, name, shown))
        body = ('<html><body><pre>\n' + '\n'.join(lines) + '\n</pre></body></html>\n').encode()
        self.send_response(200)
        self.send_header('Content-Type', 'text/html')
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, format, *args):
        sys.stderr.write('%s\n' % (format % args))


if __name__ == '__main__':
    port_file = os.path.abspath(sys.argv[2])
    os.chdir(sys.argv[1])
    server = http.server.ThreadingHTTPServer(('127.0.0.1', 0), Handler)
    with open(port_file, 'w') as f:
        f.write(str(server.server_address[1]))
    server.serve_forever()
